/*
 * Stage banner. On the "进入战斗阶段" or "进入等待阶段" message, it closes itself if already open, opens again
 * and shows the localized battle-start or new-turn text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_StageAnim : UI_HandlerBase
{
    public UI_StageAnim(UI_Prefab p) : base(p)
    {
    }

    public override void Close()
    {
        AudioManager.Instance.PlayOnceSingle("UI_CommonClose", 0.2f);
    }

    public override void Init()
    {
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("进入战斗阶段", (p) =>
        {
            // Closing first makes UI_Center run the open path again each time, so the open sound
            // replays even if the banner is still showing.
            if (Singleton<UI_Center>.Instance.IsOpen("UI_StageAnim"))
                Singleton<UI_Center>.Instance.Close("UI_StageAnim");
            Singleton<UI_Center>.Instance.Open("UI_StageAnim");
            Prefab.GetNode(0).GetComponent<Text>().text = TextManager.GetText("UI_BattleStart");
        });
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("进入等待阶段", (p) =>
        {
            if (Singleton<UI_Center>.Instance.IsOpen("UI_StageAnim"))
                Singleton<UI_Center>.Instance.Close("UI_StageAnim");
            Singleton<UI_Center>.Instance.Open("UI_StageAnim");
            Prefab.GetNode(0).GetComponent<Text>().text = TextManager.GetText("UI_NewTurn");
        });
    }

    public override void Open()
    {
        AudioManager.Instance.PlayOnce("UI_CommonOpen");
    }

    void CloseUI()
    {
        Singleton<UI_Center>.Instance.Close("UI_StageAnim");
    }
}
