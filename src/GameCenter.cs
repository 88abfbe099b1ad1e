/*
 * Loads every asset under Resources/Config into config tables keyed by asset name, then sets up
 * the resource manager, player data and text manager, so a table named text must exist. GetConfig
 * and HasConfig only log an empty or unknown table name and then index the dictionary, which
 * throws for a missing table. LoadScene always loads the Loading scene and, once it completes,
 * broadcasts the target id for the next step.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Collections;
using Beacon.Logic;

public class GameCenter : Singleton<GameCenter>
{
    public Dictionary<string, CfgData<Config>> configs;

    public GameCenter()
    {
        Debug.Log("开始初始化");
        KS_MsgCenter msg = Singleton<KS_MsgCenter>.Instance;
        configs = new Dictionary<string, CfgData<Config>>();
        foreach (Object item in Resources.LoadAll("Config/"))
        {
            Debug.Log(string.Format("读取配置:{0}", item.name));
            // Dictionary.Add throws if two config assets share a name.
            configs.Add(item.name, new CfgData<Config>(Beacon.Logic.Config.Instance.ReadfileByData(item)));
        }
        ResourceManager res = Singleton<ResourceManager>.Instance;

        PlayerData data = Singleton<PlayerData>.Instance;


        //实例化文本管理器
        Singleton<TextManager>.Instance.InitText(configs["text"]);

        Debug.Log("初始化结束");
    }

    public void LoadScene(string id)
    {
        // Only the Loading scene is loaded here; the target id is passed on by message once it has loaded.
        SceneManager.LoadSceneAsync("Loading").completed += (op) => Singleton<KS_MsgCenter>.Instance.SendMessage("LoadScene", id);
    }

    /// <summary>
    /// 获取指定组内配置的Key值或Value值集合
    /// 方法1.获取组内配置Key值
    /// GetConfigGroups(key);
    /// 方法2:获取组内配置Values
    /// GetConfigGroups(key,true);
    /// </summary>
    /// <param name="name">组名</param>
    /// <param name="isValue">true:获取Values false:获取Keys</param>
    /// <returns></returns>
    public ICollection GetConfigGroups(string name, bool isValue = false) {
        if (isValue)
        {
            // Throws when no table has this name.
            return configs[name].Values;
        }
        else
        {
            return configs[name].Keys;
        }
    }

    /// <summary>
    /// 根据配置组和Key值获取配置
    /// </summary>
    /// <param name="configType"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public Config GetConfig(string configType, string key) {

        if (configType == null || configType == "")
        {
            Debug.Log("寻求空配置表");
        }

        // Only logs here; a missing table still throws at the lookup below.
        if (!configs.ContainsKey(configType))
        {
            Debug.Log("不存在配置表" + configType);
        }

        return configs[configType].GetCfgData(key);
    }


        /// <summary>
    /// 判断配置中是否包含此ID,或是否包含此配置表
    /// </summary>
    /// <param name="configType">配置表</param>
    /// <param name="key">配置表内的键值</param>
    /// <returns></returns>
    public bool HasConfig(string configType, string key) {
        if (configType == null || configType == "")
        {
            Debug.Log("空配置表");
        }
        if (key == null || key == "")
        {
            Debug.Log("空配置字段");
        }
        // An unknown table throws rather than returning false.
        return configs[configType].ContainsCfg(key);
    }



}
