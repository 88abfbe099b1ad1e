/// <summary>
/// 行为状态
/// </summary>
public enum eActionState
{
    Wait,
    Idle,
    Move,
    Attack,
    Dead,
    Cheer
}

/// <summary>
/// 属性类型（名字与角色配置表的列名一致）
/// </summary>
public enum ePropertyType
{
    Health,
    Power,
    Attack,
    mAttack,
    Armor,
    mArmor,
    AttackSpeed,
    AttackRange,
    Critical,
    MoveSpeed,
    WarnRange
}

/// <summary>
/// 阵营
/// </summary>
public enum eCamp
{
    Player,
    Monster
}

/// <summary>
/// 战斗阶段
/// </summary>
public enum eBattleStage
{
    Wait,
    Attack,
    Result
}

/// <summary>
/// 技能类型
/// </summary>
public enum SkillType
{
    active,
    passive
}

/// <summary>
/// 战斗信息类型
/// </summary>
public enum eInfoType
{
    Damage,
    Hp
}

/// <summary>
/// 指针状态
/// </summary>
public enum ePointerState
{
    None,
    Check,
    Click,
    Drag,
    Hang
}

/// <summary>
/// 飞行道具类型
/// </summary>
public enum ePrjType
{
    RangePrj,
    DelayPrj
}

/// <summary>
/// 角色区域
/// </summary>
public enum eRoleRegion
{
    Battle,
    Keep
}

/// <summary>
/// 触发器类型
/// </summary>
public enum eTriggerType
{
    Role,
    Skill
}

public delegate void StrDelegate(string str);
