using System.Globalization;
using UnityEngine;

/// <summary>
/// 技能基类
/// </summary>
public abstract class BaseSkill
{
    public Role Role { get; private set; }
    public Config Config { get; private set; }
    /// <summary>
    /// 剩余冷却时间
    /// </summary>
    public float CoolDown { get; set; }
    /// <summary>
    /// Locked until the battle starts, and again once the role is dead.
    /// </summary>
    public bool Lock { get; set; } = true;
    public SkillType SkillType { get; protected set; } = SkillType.active;

    /// <summary>
    /// The skill's Value column.
    /// </summary>
    protected float Value
    {
        get
        {
            float value;
            float.TryParse(Config.GetData("Value"), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }
    }

    public virtual void OnInit(Role role, Config config)
    {
        Role = role;
        Config = config;
    }

    public abstract void OnSkillStart();

    public virtual void Update()
    {
        if (CoolDown > 0)
        {
            CoolDown -= Time.deltaTime;
        }
    }

    /// <summary>
    /// The role's target within the role's attack range.
    /// </summary>
    public virtual bool CheckRange()
    {
        Role target = Role.PropertyGroup.Target;
        if (target == null || target.Model == null || Role.Model == null)
            return false;
        float range = (target.Model.transform.position - Role.Model.transform.position).magnitude;
        return range <= Role.GetProperty(ePropertyType.AttackRange);
    }

    /// <summary>
    /// A basic attack begins: its animation plays, the cooldown is 1 / AttackSpeed; gives the target.
    /// </summary>
    protected Role StartAttack()
    {
        Role.Animator.CrossFadeInFixedTime("Attack", 0.1f);
        CoolDown = 1 / Role.GetProperty(ePropertyType.AttackSpeed);
        return Role.PropertyGroup.Target;
    }

    /// <summary>
    /// Attack x 100 / (100 + Armor), doubled when a roll under Critical comes up. Damage reads the
    /// base values (Propertys), which the wave scaling and the fates raise.
    /// </summary>
    protected float PhysicalDamage(Role target)
    {
        float damage = Role.PropertyGroup.Propertys[ePropertyType.Attack] * 100 / (100 + target.PropertyGroup.Propertys[ePropertyType.Armor]);
        if (Random.Range(0, 100) < Role.PropertyGroup.Propertys[ePropertyType.Critical])
        {
            damage *= 2;
        }
        return damage;
    }

    /// <summary>
    /// mAttack x Value x 100 / (100 + mArmor).
    /// </summary>
    protected float MagicDamage(Role target)
    {
        return Role.PropertyGroup.Propertys[ePropertyType.mAttack] * Value * 100 / (100 + target.PropertyGroup.Propertys[ePropertyType.mArmor]);
    }

    /// <summary>
    /// A basic attack landing: physical damage, and 10 power for the attacker up to its maximum.
    /// </summary>
    protected void AttackHit(Role target)
    {
        if (Damage(target, PhysicalDamage(target)))
        {
            Role.PropertyGroup.ChangeProperty(ePropertyType.Power, 10);
        }
    }

    /// <summary>
    /// Shows the damage popup over the target and takes the damage off its health; a dead or
    /// removed target takes nothing (false).
    /// </summary>
    protected bool Damage(Role target, float damage)
    {
        if (target == null || target.Model == null || target.PropertyGroup.IsDead)
            return false;

        BattleInfoCenter.Instance.NewInfo("Info_Damage", eInfoType.Damage, Camera.main.WorldToScreenPoint(target.Model.transform.position))
            .SetParam(target.Model.transform, Mathf.RoundToInt(damage).ToString());
        target.PropertyGroup.ChangeProperty(ePropertyType.Health, -damage);
        return true;
    }
}
