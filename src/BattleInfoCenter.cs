/*
 * Keeps one scene-surviving center that creates floating battle UI, such as damage text and health
 * bars, under the Node transform. NewInfo builds a handler, attaches its prefab instance and
 * registers it, so the center's Update ticks it every frame. The caller then passes data through
 * SetParam. A handler's Stop unregisters it and destroys its UI object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BattleInfoCenter : MonoBehaviour
{
    public static BattleInfoCenter Instance { get; private set; }


    public Transform Node;

    public List<BattleInfoHandler> Infos;

    /// <summary>
    /// A second copy destroys its own GameObject and returns, so Instance and Infos stay those of
    /// the first.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {//是否已经创建单例
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        Infos = new List<BattleInfoHandler>();
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        for (int i = 0; i < Infos.Count; i++)
        {
            Infos[i].Update();
        }
    }

    /// <summary>
    /// Unknown types fall back to DamageInfo. The prefab path is "Prefab/UI/" plus id, spawned at
    /// pos.
    /// </summary>
    public BattleInfoHandler NewInfo(string id, eInfoType infoType, Vector3 pos)
    {
        BattleInfoHandler info;
        switch (infoType)
        {
            case eInfoType.Damage:
                info = new DamageInfo();
                break;
            case eInfoType.Hp:
                info = new HpInfo();
                break;
            default:
                info = new DamageInfo();
                break;
        }

        info.SetInfoInstance(GameObject.Instantiate(ResourceManager.LoadPrefabSync("Prefab/UI/" + id), pos, Quaternion.identity, Node).GetComponent<UI_Prefab>());
        Infos.Add(info);
        return info;
    }

    /// <summary>
    /// Fire-and-forget text popup: it is not added to Infos, so this center never updates or
    /// destroys it.
    /// </summary>
    public void PopInfo(string id, string msg)
    {
        var ui = GameObject.Instantiate(ResourceManager.LoadPrefabSync("Prefab/UI/" + id), Node).GetComponent<UI_Prefab>();
        ui.GetNode(0).GetComponent<Text>().text = msg;
    }
}

public class BattleInfoHandler
{
    public UI_Prefab Info { get; set; }
    public virtual void SetInfoInstance(UI_Prefab p)
    {
        Info = p;
    }
    public virtual void SetParam(params object[] msg)
    {

    }
    public virtual void Update()
    {

    }

    public virtual void Stop()
    {
        BattleInfoCenter.Instance.Infos.Remove(this);
        GameObject.Destroy(Info.gameObject);
    }
}
