/// <summary>
/// Singleton holding localized strings from the text config table. The constructor picks Chinese or
/// English from the system language, and GetText returns the string for the current language, or a
/// marker with the id when the id is unknown. InitText must run before GetText, since texts stays
/// null until then.
/// </summary>
public class TextManager : Manager<TextManager>
{
    private LanguageType m_languageType;
    protected System.Collections.Generic.Dictionary<string, TextData> texts;

    public TextManager()
    {
        ReadLanguage();
    }

    public void ReadLanguage(){
        string lan=UnityEngine.Application.systemLanguage.ToString();
        // Any of the three Chinese system languages selects cn; every other language falls back to
        // en.
        if (lan.CompareTo("ChineseSimplified")==0 || lan.CompareTo("ChineseTraditional")==0 || lan.CompareTo("Chinese")==0)
        {
            m_languageType=LanguageType.cn;
            return;
        }
        m_languageType=LanguageType.en;
    }

    public static void SetLanguageType(LanguageType newType)
    {
        Singleton<TextManager>.Instance.m_languageType=newType;
    }


    public static string GetText(string id)
    {
        return Singleton<TextManager>.Instance.GetTextInner(id);
    }

    string GetTextInner(string id)
    {
        if (texts.ContainsKey(id))
        {
            // lang is indexed by the enum value, so cn and en must map to 0 and 1 as InitText
            // fills them.
            return texts[id].lang[(int)m_languageType];
        }

        return "缺少文本:"+id;
    }

    public void InitText(object data)
    {
        texts=new System.Collections.Generic.Dictionary<string, TextData>();
        CfgData<Config> dataHandler  =(CfgData<Config>)data;
        foreach (string key in dataHandler.Keys)
        {
            Config fileData=dataHandler.GetCfgData(key);
            TextData newData=new TextData
            {
                id=fileData.Id,
            };
            newData.lang[0]=fileData.GetData("Cn");
            newData.lang[1]=fileData.GetData("En");

            texts[key]=newData;
        }
    }
}
