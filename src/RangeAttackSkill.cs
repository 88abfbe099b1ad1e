/*
 * A ranged basic attack. It starts the attack, launches a RangePrj from the model's first node
 * toward the target at Value speed, and lands the hit when the projectile's Action runs.
 */
using UnityEngine;

/// <summary>
/// 远程普通攻击：Value 为飞行速度
/// </summary>
public class RangeAttackSkill : BaseSkill
{
    public override void OnSkillStart()
    {
        Role target = StartAttack();

        Transform launch = Role.Model.GetComponent<Unit_Prefab>().GetNode(0);
        RangePrj prj = (RangePrj)SkillCenter.Instance.NewProjectile(ePrjType.RangePrj, Config.GetData("Prefab"), launch);
        prj.Target = target.Model.transform;
        prj.Speed = Value;
        prj.Action = () =>
        {
            AttackHit(target);
        };
    }
}
