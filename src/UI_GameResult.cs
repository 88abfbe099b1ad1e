/// <summary>
/// Shows the end-of-game panel for a win or a loss. Init wires the node 2 and node 4 buttons to
/// restart the battle and close the panel, and subscribes to the win and loss messages. Each
/// message toggles nodes 0 and 1 so only the matching result group is visible, writes the current
/// wave into node 3 or node 5, and then opens the panel. Open and Close do nothing.
/// </summary>
public class UI_GameResult : UI_HandlerBase
{
    public UI_GameResult(UI_Prefab p) : base(p)
    {
    }

    public override void Close()
    {
    }

    public override void Init()
    {
        Prefab.GetNode(2).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            BattleCenter.Instance.Btn_Restart();
            UI_Center.Instance.Close("UI_GameResult");
        });

        Prefab.GetNode(4).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            BattleCenter.Instance.Btn_Restart();
            UI_Center.Instance.Close("UI_GameResult");
        });

        KS_MsgCenter.Instance.ReceiveMessage("游戏胜利", (msg) =>
        {
            Prefab.GetNode(0).gameObject.SetActive(true);
            Prefab.GetNode(1).gameObject.SetActive(false);

            Prefab.GetNode(3).GetComponent<UnityEngine.UI.Text>().text = BattleCenter.Instance.BattleData.Wave.ToString();

            UI_Center.Instance.Open("UI_GameResult");
        });

        KS_MsgCenter.Instance.ReceiveMessage("游戏失败", (msg) =>
        {
            Prefab.GetNode(0).gameObject.SetActive(false);
            Prefab.GetNode(1).gameObject.SetActive(true);

            Prefab.GetNode(5).GetComponent<UnityEngine.UI.Text>().text = BattleCenter.Instance.BattleData.Wave.ToString();

            UI_Center.Instance.Open("UI_GameResult");
        });
    }

    public override void Open()
    {
    }
}
