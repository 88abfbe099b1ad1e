/*
 * Settings panel with a close button, and a restart button that restarts the battle and then
 * closes the panel. Opening plays a sound and sets Pointer to Hang so board presses are ignored
 * while it shows. Closing sets Pointer back to None and plays the close sound.
 */
using KahaGameCore.Interface;
using KahaGameCore.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置界面
/// </summary>
public class UI_Setting : UI_HandlerBase
{
    public UI_Setting(UI_Prefab p) : base(p)
    {
    }

    public override void Close()
    {
        Pointer.Instance.State = ePointerState.None;
        AudioManager.Instance.PlayOnceSingle("UI_CommonClose", 0.2f);
    }

    public override void Init()
    {
        // 关闭按钮
        Prefab.GetNode(0).GetComponent<Button>().onClick.AddListener(() =>
        {
            UI_Center.Instance.Close("UI_Setting");
        });

        // 重开按钮
        Prefab.GetNode(1).GetComponent<Button>().onClick.AddListener(() =>
        {
            BattleCenter.Instance.Btn_Restart();
            UI_Center.Instance.Close("UI_Setting");
        });
     
    }

    public override void Open()
    {
        AudioManager.Instance.PlayOnce("UI_CommonOpen");

        Pointer.Instance.State = ePointerState.Hang;
    }
}
