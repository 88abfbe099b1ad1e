/*
 * A battle role built from a config row. OnInit must run first: it makes the property and skill
 * groups and one state object for each action state. InitModel then swaps any card or old model
 * for a new model and enters Wait, while CreatCard shows the role as a UI card instead. Update
 * drives the current state and then the skills, and animation events from the model are passed on
 * to whichever state is current.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色
/// </summary>
public class Role : Unit
{
    public Config Config { get; set; }
    /// <summary>
    /// 角色模型（即单位的Prefab）
    /// </summary>
    public GameObject Model
    {
        get { return Prefab; }
        set { Prefab = value; }
    }
    public GameObject Card { get; set; }
    public Animator Animator { get; set; }
    public PropertyGroup PropertyGroup { get; set; }
    public SkillGroup SkillGroup { get; set; }
    public eActionState CurrentState { get; private set; }

    /// <summary>
    /// Raised when the model goes, so views bound to this role (the health bar) stop.
    /// </summary>
    public System.Action OnDestory;

    private Dictionary<eActionState, ActionState> states;
    private ActionState actionState;

    public override void OnInit(Config config)
    {
        Config = config;
        PropertyGroup = new PropertyGroup(this);
        SkillGroup = new SkillGroup(this);

        states = new Dictionary<eActionState, ActionState>()
        {
            { eActionState.Wait, new WaitState(this) },
            { eActionState.Idle, new IdleState(this) },
            { eActionState.Move, new MoveState(this) },
            { eActionState.Attack, new AttackState(this) },
            { eActionState.Dead, new DeadState(this) },
            { eActionState.Cheer, new CheerState(this) }
        };
    }

    /// <summary>
    /// Ends the current state, then starts the new one with p.
    /// </summary>
    public void SetState(eActionState state, params object[] p)
    {
        // The first call has no state to leave. A call before OnInit throws, because states is not
        // yet set.
        if (actionState != null)
        {
            actionState.OnExit();
        }
        CurrentState = state;
        // Setting the state it is already in exits and restarts the same state object.
        actionState = states[state];
        actionState.OnStart(p);
    }

    public override void Update()
    {
        if (actionState != null)
        {
            actionState.Update();
        }
        SkillGroup.Update();
    }

    /// <summary>
    /// 生成角色模型
    /// </summary>
    public void InitModel(Vector3 pos, Quaternion rot)
    {
        if (Card != null)
        {
            GameObject.Destroy(Card);
            Card = null;
        }
        // OnDestory is raised once the old model is destroyed, so views bound to it stop before
        // the new model exists.
        if (Model != null)
        {
            GameObject.Destroy(Model);
            OnDestory?.Invoke();
        }

        // The model prefab is Prefab/Role/ followed by the role's Model column.
        Model = GameObject.Instantiate(ResourceManager.LoadPrefabSync("Prefab/Role/" + Config.GetData("Model")), pos, rot);
        Animator = Model.GetComponent<Animator>();

        Unit_Prefab unit = Model.GetComponent<Unit_Prefab>();
        unit.UnitHandler = this;
        // Animation events go to whichever state is current when they arrive.
        unit.AnimCall = (key) =>
        {
            if (actionState != null)
            {
                actionState.OnMsg(key);
            }
        };

        SetState(eActionState.Wait);
    }

    /// <summary>
    /// 生成角色卡片（屏幕坐标）
    /// </summary>
    public void CreatCard(Vector3 screenPos)
    {
        // Only an older card is replaced here. Any model stays, and callers such as KeepGrid's
        // OnItemExit decide what happens to it.
        if (Card != null)
        {
            GameObject.Destroy(Card);
        }
        // The card is placed at a screen position under UI_CenterMono's node 2, and its first
        // node's Image shows the atlas sprite named by the Icon column.
        Card = GameObject.Instantiate(ResourceManager.LoadPrefabSync("Prefab/UI/RoleCard"), screenPos, Quaternion.identity, UI_CenterMono.Instance.GetNode(2));
        Card.GetComponent<UI_Prefab>().GetNode(0).GetComponent<Image>().sprite = AtlasManager.GetSprite(Config.GetData("Icon"));
    }

    /// <summary>
    /// 基础属性值（伤害计算所读的值）
    /// </summary>
    public float GetProperty(ePropertyType type)
    {
        // The base value rather than the current one. For example, attack range and attack speed
        // are read through here, so fates that raise Propertys change them.
        return PropertyGroup.Propertys[type];
    }
}
