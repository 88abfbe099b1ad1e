/*
 * Keeps the status bar in step with BattleData by redrawing one widget per refresh message: level
 * and experience bar, health, gold, next income and deployed count. Each handler reads
 * BattleCenter state when the message arrives, so BattleData must be updated before sending. Node
 * 8 opens the settings panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PlayerStatus : UI_HandlerBase
{
    public UI_PlayerStatus(UI_Prefab p) : base(p)
    {
    }

    public override void Close()
    {
        
    }

    public override void Init()
    {
        KS_MsgCenter.Instance.ReceiveMessage("刷新经验等级", (p) =>
        {
            Prefab.GetNode(1).GetComponent<Text>().text = "Lv." + BattleCenter.Instance.BattleData.Level;
            int curLevel = BattleCenter.Instance.BattleData.Level;
            // Below level 10 the bar shows progress within the current level, with
            // ExpLevels[level-1] as the threshold already passed and ExpLevels[level] as the next
            // one. At level 3 with thresholds 10 and 25 and 16 exp, the bar shows (16-10)/(25-10)
            // = 0.4. At level 1 the base is 0.
            if (curLevel < 10)
            {
                float lastLevelExp = 0;
                int curExp = BattleCenter.Instance.BattleData.Exp;
                if (curLevel > 1)
                {
                    lastLevelExp = BattleCenter.Instance.BattleData.ExpLevels[curLevel - 1];
                }
                float gainedExp = curExp - lastLevelExp;
                float nextNeedExp = BattleCenter.Instance.BattleData.ExpLevels[curLevel] - lastLevelExp;
                float per = gainedExp / nextNeedExp;
                Prefab.GetNode(0).GetComponent<Slider>().value = per;
            }
            else
            {
                // Level 10 and above shows a full bar.
                Prefab.GetNode(0).GetComponent<Slider>().value = 1f;
            }

            
        });

        KS_MsgCenter.Instance.ReceiveMessage("刷新生命值", msg =>
        {
            // The health bar uses a fixed maximum of 40, so 30 Hp fills it to 0.75.
            Prefab.GetNode(2).GetComponent<Slider>().value = (float)BattleCenter.Instance.BattleData.Hp / 40;
            Prefab.GetNode(3).GetComponent<Text>().text = BattleCenter.Instance.BattleData.Hp.ToString();
        });

        KS_MsgCenter.Instance.ReceiveMessage("刷新金币", p =>
        {
            // The gold bar fills at a fixed 100 gold; the Slider clamps anything above its range.
            Prefab.GetNode(4).GetComponent<Slider>().value = (float)BattleCenter.Instance.BattleData.Gold / 100;
            Prefab.GetNode(5).GetComponent<Text>().text = BattleCenter.Instance.BattleData.Gold.ToString();
        });

        KS_MsgCenter.Instance.ReceiveMessage("刷新收入", p =>
        {
            // Income is the value MathG picks from LevelGolds for the current wave plus one, added
            // to its pick from WinGolds for the win count.
            int addValue = MathG.GetMaxValueInDic(BattleCenter.Instance.BattleData.Wave, BattleCenter.Instance.BattleData.LevelGolds) + 1;
            addValue += MathG.GetMaxValueInDic(BattleCenter.Instance.BattleData.WinCount, BattleCenter.Instance.BattleData.WinGolds);
            Prefab.GetNode(6).GetComponent<Text>().text = $"+{addValue}";
        });
     
        KS_MsgCenter.Instance.ReceiveMessage("刷新上阵数量", p =>
        {
            // 1/3
            int playerCount = BattleCenter.Instance.PlayerRoles.Count;
            int battleCount =  BattleCenter.Instance.BattleData.Level;
            string countText;
            // The level serves as the deploy limit. More deployed roles than that shows the count
            // in red, as in 4/3.
            if (playerCount > battleCount)
            {
                countText = $"<color=red>{playerCount}</color>" + "/" + battleCount.ToString();
            }
            else
            {
                countText = playerCount.ToString() + "/" + battleCount.ToString();
            }

            Prefab.GetNode(7).GetComponent<Text>().text = countText;
        });

        Prefab.GetNode(8).GetComponent<Button>().onClick.AddListener(() =>
        {
            Debug.Log("打开设置界面");
            UI_Center.Instance.Open("UI_Setting");
        });
    }

    public override void Open()
    {
    
    }
}
