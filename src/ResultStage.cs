/*
 * On start, asks BattleCenter to settle the battle. After 2.5 seconds it calls NextTurnCheck once,
 * because time then stays at or below zero.
 */
using UnityEngine;
/// <summary>
/// 结算阶段
/// </summary>
public class ResultStage : BattleStage
{
    public override void OnStageStart()
    {
        time = 2.5f;
        Singleton<BattleCenter>.Instance.BattleResult();
    }
    public override void OnStageUpdate()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                Singleton<BattleCenter>.Instance.NextTurnCheck();
            }
        }
    }
    public override void OnStageEnd()
    {
    }
}
