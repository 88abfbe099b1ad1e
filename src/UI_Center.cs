/*
 * Builds and switches the game's UI screens. The constructor finds the object tagged UI_CenterMono
 * and instantiates each prefab in its List under node 0. It creates a handler whose class name
 * equals the prefab name, initialises it and hides the screen. Open and Close toggle a screen,
 * call its handler and move it between node 1 (shown) and node 0 (hidden) while tracking active
 * names. OpenUIGroup closes every active screen before opening a list.
 */
using Beacon.Logic;
using System;
using System.Collections.Generic;
using UnityEngine;


public class UI_Center : Singleton<UI_Center>
{
    public UI_CenterMono CenterMono { get; }
    /// <summary>
    /// 通过名字获取预制体处理器
    /// </summary>
    private Dictionary<string, UI_HandlerBase> UI_Handlers;
    /// <summary>
    /// 激活的UI名称列表
    /// </summary>
    private List<string> ActivedUIs = new List<string>();



    public UI_Center()
    {

        CenterMono = GameObject.FindWithTag("UI_CenterMono").GetComponent<UI_CenterMono>();

        UI_Handlers = new Dictionary<string, UI_HandlerBase>();
        foreach (var item in CenterMono.List)
        {
            Debug.Log(string.Format("创建UI对象:{0}",item.name));
            GameObject g = GameObject.Instantiate(item, CenterMono.GetNode(0));
            UI_Prefab p = g.GetComponent<UI_Prefab>();
            object[] o = { p };
            // Needs a class whose name exactly matches the prefab name, with a constructor taking
            // one UI_Prefab; otherwise creation fails here.
            UI_HandlerBase ui = (UI_HandlerBase)Activator.CreateInstance(Type.GetType(item.name), o);
            
            ui.Init();
            UI_Handlers[item.name] = ui;
            // Hidden only after Init, so Init runs while the screen is still active.
            p.gameObject.SetActive(false);

            Debug.Log(string.Format("初始化UI：{0}", item.name));
        }
        //初始化UI组
        Path_Prefab = new Dictionary<string, List<string>>()
        {

            {"Battle",
                new List<string>() {
                    "UI_KeepGrids",
                    "UI_Time",
                    "UI_PlayerStatus"
                } },


        };



        Debug.Log("UI中心初始化成功");

    }




    /// <summary>
    /// 是否打开界面
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsOpen(string id)
    {
        // An id with no handler throws KeyNotFoundException, as do Open and Close.
        return UI_Handlers[id].Prefab.gameObject.activeSelf;
    }
    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="id"></param>
    public void Open(string id)
    {
        // Already open screens are skipped, so a duplicate id in a group opens once and ActivedUIs
        // holds no duplicates.
        if (!UI_Handlers[id].Prefab.gameObject.activeSelf)
        {
            UI_HandlerBase ui = UI_Handlers[id];
            ui.Open();
            ui.Prefab.gameObject.SetActive(true);
            ui.SetNode(this.CenterMono.GetNode(1));

            ActivedUIs.Add(id);
        }
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="id"></param>
    public void Close(string id)
    {
        if (UI_Handlers[id].Prefab.gameObject.activeSelf)
        {
            UI_HandlerBase ui = UI_Handlers[id];
            ui.Close();
            ui.Prefab.gameObject.SetActive(false);
            ui.SetNode(this.CenterMono.GetNode(0));
            ActivedUIs.Remove(id);
        }

    }
    /// <summary>
    /// 打开界面组
    /// </summary>
    /// <param name="list"></param>
    public void OpenUIGroup(List<string> list)
    {
        //先关闭现有界面
        foreach (var item in new List<string>(ActivedUIs))
        {
            // A copy is iterated because Close removes entries from ActivedUIs.
            Close(item);
        }
        //再打开指定的所有界面
        foreach (var item in list)
        {
            Open(item);
        }


    }

    /// <summary>
    /// 通过ScanName打开Prefab组
    /// </summary>
    /// <param name="id"></param>
    public void OpenUIGroupById(string id)
    {


        // A key such as "Battle" opens UI_KeepGrids, UI_Time and UI_PlayerStatus. An unknown key
        // throws.
        OpenUIGroup(Path_Prefab[id]);
    }

    /// <summary>
    /// ScanName与Prefab
    /// </summary>
    Dictionary<string, List<string>> Path_Prefab;
}
