using UnityEngine;

/// <summary>
/// 近战普通攻击：Value 为命中延迟（秒）
/// </summary>
public class MeleeAttackSkill : BaseSkill
{
    public override void OnSkillStart()
    {
        Role target = StartAttack();

        DelayPrj prj = (DelayPrj)SkillCenter.Instance.NewProjectile(ePrjType.DelayPrj, Config.GetData("Prefab"), target.Model.transform);
        prj.Delay = Value;
        // DelayPrj does not clear itself, so the hit does.
        prj.Action = () =>
        {
            AttackHit(target);
            prj.Clear();
        };
    }
}
