using System;

/// <summary>
/// 属性天赋：战斗开始时提升角色的一项属性（Property 列），Value 为数值
/// </summary>
public class PropertyFateSkill : BaseSkill
{
    public PropertyFateSkill()
    {
        SkillType = SkillType.passive;
    }

    /// <summary>
    /// Raises the base value and the current one, so a bar over the base stays in proportion.
    /// </summary>
    public override void OnSkillStart()
    {
        ePropertyType type = (ePropertyType)Enum.Parse(typeof(ePropertyType), Config.GetData("Property"));
        Role.PropertyGroup.Propertys[type] += Value;
        Role.PropertyGroup.ChangeProperty(type, Value);
    }
}
