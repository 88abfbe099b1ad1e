/*
 * Start button that is visible only in the waiting stage. It hides on the battle-stage message,
 * shows the waiting countdown on node 1 with a shake animation, and asks BattleCenter for the
 * Attack stage when clicked.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_StartBtn : UI_HandlerBase
{
    public UI_StartBtn(UI_Prefab p) : base(p)
    {
    }

    public override void Close()
    {
    }

    public override void Init()
    {
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("进入战斗阶段", (p) =>
        {
            Prefab.gameObject.SetActive(false);
        });

        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("进入等待阶段", (p) =>
        {
            Prefab.gameObject.SetActive(true);
        });

        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("等待倒计时", (p) =>
        {
            // The countdown argument must be a boxed float; a boxed int would make this unboxing
            // cast throw.
            Prefab.GetNode(1).GetComponent<Text>().text = ((float)p[0]).ToString();
            Debug.Log("收到 消息，等待倒计时");
            Prefab.GetComponent<Animator>().CrossFadeInFixedTime("TimeShake", 0f);
        });

        Prefab.GetNode(0).GetComponent<Button>().onClick.AddListener(()=>
        {
            // The same stage request is also wired to UI_Time's node 2 button.
            Singleton<BattleCenter>.Instance.ChangeBattleStage(eBattleStage.Attack);
        });
    }

    public override void Open()
    {
    }
}
