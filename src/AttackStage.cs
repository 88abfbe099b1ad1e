/*
 * Runs the battle phase. On start it cuts the player's board roles down to BattleData.Level,
 * closes the detail and shop panels and announces the phase. Each update counts down once a second
 * from 45. After a 1.25-second delay it closes the stage animation, and then either goes to the
 * result stage when the player has no roles or sets every role on both sides moving and starts
 * their skills. The result stage also follows when the countdown reaches zero.
 */
using UnityEngine;
public delegate void TickDelgate ();
/// <summary>
/// 攻击阶段
/// </summary>
public class AttackStage : BattleStage
{
    private float stageTime;
    private float timeC;

    public override void OnStageStart()
    {
        // 场上角色超出上限时移回备战槽或售出
        while (Singleton<BattleCenter>.Instance.PlayerRoles.Count > Singleton<BattleCenter>.Instance.BattleData.Level)
        {
            // Each pass takes the first occupied player grid and hands it to the first empty keep
            // grid's OnGridEnter. When no keep grid is empty, it empties that grid and sells the
            // role instead. The loop ends only as PlayerRoles shrinks, so it relies on those calls
            // removing the role from that list.
            BaseGrid boardGrid = null, keepGrid = null;
            foreach (var item in Singleton<BattleCenter>.Instance.GridCenter.PlayerGrids)
            {
                if (item.Item != null)
                {
                    boardGrid = item;
                    break;
                }
            }
            foreach (var item in Singleton<BattleCenter>.Instance.GridCenter.KeepGrids)
            {
                if (item.Item == null)
                {
                    keepGrid = item;
                    break;
                }
            }
            if (keepGrid != null)
            {
                keepGrid.OnGridEnter(boardGrid);
            }
            else
            {
                Role role = (Role)boardGrid.Item;
                boardGrid.OnItemExit();
                Singleton<BattleCenter>.Instance.SellGrid(role);
            }
        }
        time = 45;
        Singleton<UI_Center>.Instance.Close("UI_RoleDetail");
        Singleton<UI_Center>.Instance.Close("UI_Shop");
        Singleton<KS_MsgCenter>.Instance.SendMessage("进入战斗阶段");
        timeC = 0;
        stageTime = 0;
    }
    public override void OnStageUpdate()
    {
        timeC += Time.deltaTime;
        // This block fires once, on the frame when stageTime first reaches 1.25; after that
        // stageTime stays at or above 1.25 and the check is skipped.
        if (stageTime < 1.25f)
        {
            stageTime += Time.deltaTime;
            if (stageTime >= 1.25f)
            {
                Singleton<UI_Center>.Instance.Close("UI_StageAnim");
                if (Singleton<BattleCenter>.Instance.PlayerRoles.Count <= 0)
                {
                    Singleton<BattleCenter>.Instance.ChangeBattleStage(eBattleStage.Result);
                    return;
                }
                else
                {
                    foreach (var role in Singleton<BattleCenter>.Instance.PlayerRoles)
                    {
                        role.SetState(eActionState.Move, Singleton<BattleCenter>.Instance.BattleDirection(role.Camp));
                        role.SkillGroup.OnBattleStart();
                    }
                    foreach (var role in Singleton<BattleCenter>.Instance.EnemyRoles)
                    {
                        role.SetState(eActionState.Move, Singleton<BattleCenter>.Instance.BattleDirection(role.Camp));
                        role.SkillGroup.OnBattleStart();
                    }
                }
            }
        }

        if (timeC >= 1)
        {
            // Subtracting 1 instead of zeroing keeps the overflow, so a frame that ends at 1.03
            // seconds carries 0.03 toward the next second.
            timeC -= 1;
            time -= 1;
            Singleton<KS_MsgCenter>.Instance.SendMessage("战斗倒计时", time);
            if (time <= 0)
            {
                Singleton<BattleCenter>.Instance.ChangeBattleStage(eBattleStage.Result);
            }
        }
    }
    public override void OnStageEnd()
    {
    }

}
