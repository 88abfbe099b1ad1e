using System.Collections.Generic;

/// <summary>
/// 技能组
/// </summary>
public class SkillGroup
{
    /// <summary>
    /// 普通攻击
    /// </summary>
    public BaseSkill Attack { get; set; }
    /// <summary>
    /// 能量技能
    /// </summary>
    public BaseSkill Power { get; set; }
    /// <summary>
    /// 天生性格
    /// </summary>
    public List<BaseSkill> Fates { get; set; }

    /// <summary>
    /// Skills from the role config's AttackSkill, PowerSkill and Skill (fates, ';'-separated)
    /// columns.
    /// </summary>
    public SkillGroup(Role role)
    {
        Attack = NewSkill(role, role.Config.GetData("AttackSkill"));
        Power = NewSkill(role, role.Config.GetData("PowerSkill"));
        Fates = new List<BaseSkill>();
        string skill = role.Config.GetData("Skill");
        if (skill != null)
        {
            foreach (var id in skill.Split(';'))
            {
                BaseSkill fate = NewSkill(role, id);
                if (fate != null) Fates.Add(fate);
            }
        }
    }

    /// <summary>
    /// An empty or "0" id gives no skill.
    /// </summary>
    BaseSkill NewSkill(Role role, string id)
    {
        if (id == null || id == "" || id == "0")
            return null;
        BaseSkill skill = SkillCenter.Instance.NewSkill(id);
        skill.OnInit(role, Singleton<GameCenter>.Instance.GetConfig("skill", id));
        return skill;
    }

    List<BaseSkill> All()
    {
        List<BaseSkill> list = new List<BaseSkill>();
        if (Attack != null) list.Add(Attack);
        if (Power != null) list.Add(Power);
        list.AddRange(Fates);
        return list;
    }

    /// <summary>
    /// Every skill unlocked with its cooldown reset; passive fates take effect.
    /// </summary>
    public void OnBattleStart()
    {
        foreach (var skill in All())
        {
            skill.Lock = false;
            skill.CoolDown = 0;
        }
        foreach (var fate in Fates)
        {
            if (fate.SkillType == SkillType.passive)
            {
                fate.OnSkillStart();
            }
        }
    }

    /// <summary>
    /// Every skill locked.
    /// </summary>
    public void Clear()
    {
        foreach (var skill in All())
        {
            skill.Lock = true;
        }
    }

    /// <summary>
    /// 冷却
    /// </summary>
    public void Update()
    {
        foreach (var skill in All())
        {
            skill.Update();
        }
    }
}
