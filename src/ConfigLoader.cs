/*
 * Builds CfgData<Config> from the child nodes of an XML text asset's root element. The asset comes
 * either from a Resources path or from an already loaded object.
 */
using System;
using System.Security.Cryptography;
using System.Xml;
using UnityEngine;
/// <summary>
/// 配置表读取
/// </summary>
public static class ConfigLoader
{
    public static CfgData<Config> LoadConfigData(string path)
    {
        XmlNodeList xmlNodeList = LoadXml(path);
        if (xmlNodeList == null) return null;
        return new CfgData<Config>(xmlNodeList);
    }

    public static XmlNodeList LoadXml(string path)
    {
        Debug.Log("读取配置路径" + path);
        XmlDocument xd = new XmlDocument();
        TextAsset text = (TextAsset)Resources.Load(path);
        // A missing resource yields null, which LoadConfigData passes on as null rather than as an
        // empty table.
        if (text == null) return null;
        xd.LoadXml(text.text);
        return xd.SelectSingleNode("root").ChildNodes;
    }
    
    public static CfgData<Config> LoadConfig(UnityEngine.Object obj)
    {
        TextAsset text = (TextAsset)obj;
        if (text == null) return null;
        XmlDocument xd = new XmlDocument();
        xd.LoadXml(text.text);
        return new CfgData<Config>(xd.SelectSingleNode("root").ChildNodes);
    }

}
