using UnityEngine;

/// <summary>
/// 能量技能：法术伤害，Value 为法强倍率
/// </summary>
public class MagicPowerSkill : BaseSkill
{
    public override void OnSkillStart()
    {
        Role target = Role.PropertyGroup.Target;
        Role.Animator.CrossFadeInFixedTime("Skill", 0.1f);
        // Through the group, so the power bar follows.
        Role.PropertyGroup.SetProperty(ePropertyType.Power, 0);
        Damage(target, MagicDamage(target));
    }
}
