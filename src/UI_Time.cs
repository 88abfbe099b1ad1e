/*
 * Timer and wave readout. Both the battle and waiting countdowns write to node 0 and replay a
 * shake. The wave message fills node 1, and node 2 is a start button shown only in the waiting
 * stage that requests the Attack stage. Open resets the timer text to "45".
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Time : UI_HandlerBase
{
    public UI_Time(UI_Prefab p) : base(p)
    {
    }

    public override void Close()
    {
    }

    public override void Init()
    {
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("战斗倒计时", (msg) =>
        {
            // The float uses default formatting, so 3.5 shows as "3.5" and 45 as "45".
            Prefab.GetNode(0).GetComponent<Text>().text = ((float)msg[0]).ToString();
            Prefab.GetComponent<Animator>().CrossFadeInFixedTime("TimeShake", 0f);
        });

        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("等待倒计时", (msg) =>
        {
            Prefab.GetNode(0).GetComponent<Text>().text = ((float)msg[0]).ToString();
            Prefab.GetComponent<Animator>().CrossFadeInFixedTime("TimeShake", 0f);
        });

        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("刷新波次信息", (msg) =>
        {
            // The wave argument must be a string, shown after the localized label and a colon.
            Prefab.GetNode(1).GetComponent<Text>().text = TextManager.GetText("UI_Wave") + ":" + (string)msg[0];
        });

        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("进入等待阶段", (msg) =>
        {
            Prefab.GetNode(2).gameObject.SetActive(true);
        });
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("进入战斗阶段", (msg) =>
        {
            Prefab.GetNode(2).gameObject.SetActive(false);
        });

        Prefab.GetNode(2).GetComponent<Button>().onClick.AddListener(()=>
        {
            Singleton<BattleCenter>.Instance.ChangeBattleStage(eBattleStage.Attack);
        });
    }

    public override void Open()
    {
        // Placeholder text until the first countdown message arrives.
        Prefab.GetNode(0).GetComponent<Text>().text = "45";
    }
}
