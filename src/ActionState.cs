/*
 * Per-role battle behaviour states. Each state gets OnStart when entered (with optional
 * arguments), Update every frame, OnMsg for events and OnExit. Idle and Move use the shared
 * helpers to lock onto the nearest living enemy, chase it, and switch to Attack once the special
 * skill or basic attack is ready and in range. Attack returns to Idle on an "ActionDone" message.
 * Dead sinks the model and removes the role, while Wait and Cheer only drive animation. All
 * changes go through role.SetState, often from inside Update.
 */
using System.Collections.Generic;
using UnityEngine;


public abstract class ActionState
{
    /// <summary>
    /// Set by each subclass constructor to identify itself; Dead and Cheer never assign it, so it
    /// keeps the enum's zero value.
    /// </summary>
    protected eActionState state;
    protected Role role;

    public ActionState(Role role)
    {
        this.role = role;
    }

    public abstract void OnStart(params object[] p);

    public virtual void Update()
    {
    }

    public virtual void OnExit()
    {
    }

    public virtual void OnMsg(params object[] p)
    {
    }

    /// <summary>
    /// Refreshes Target and TargetRange in two passes. First it keeps a living target and measures
    /// it, or drops a dead one and falls back to WarnRange as the search radius. Then any living
    /// enemy strictly closer than TargetRange replaces it. Example: WarnRange 10, current target at
    /// 6, another enemy at 4, so the target becomes the one at 4 with range 4. A living target
    /// beyond WarnRange is kept until something closer appears.
    /// </summary>
    protected void CheckTarget()
    {
        if (role.PropertyGroup.Target != null)
        {
            if (role.PropertyGroup.Target.PropertyGroup.IsDead)
            {
                role.PropertyGroup.Target = null;
                role.PropertyGroup.TargetRange = role.GetProperty(ePropertyType.WarnRange);
            }
            else
            {
                role.PropertyGroup.TargetRange = (role.PropertyGroup.Target.Model.transform.position - role.Model.transform.position).magnitude;
            }
        }
        else
        {
            role.PropertyGroup.TargetRange = role.GetProperty(ePropertyType.WarnRange);
        }

        List<Role> targets = Singleton<BattleCenter>.Instance.GetTargetRoles(role.Camp);

        foreach (var item in targets)
        {
            // Deadness of candidates is judged by CurrentState, not by the IsDead flag used for
            // the current target above.
            if (item.CurrentState == eActionState.Dead)
                continue;
            float r = (item.Model.transform.position - role.Model.transform.position).magnitude;
            if (r < role.PropertyGroup.TargetRange)
            {
                role.PropertyGroup.TargetRange = r;
                role.PropertyGroup.Target = item;
            }
        }

    }

    /// <summary>
    /// Fires the Power skill only when every gate passes: it exists, its cooldown is zero or less,
    /// the Power dynamic property is at least 100, a target exists, the skill's own range check
    /// passes, it is not locked, and it is the active type. The skill is started before the role
    /// enters Attack.
    /// </summary>
    protected void CheckSkill()
    {
        if (role.SkillGroup.Power == null)
            return;

        if (role.SkillGroup.Power.CoolDown > 0)
        {
            return;
        }
        if (role.PropertyGroup.DynamicPropertys[ePropertyType.Power] < 100.0f)
            return;

        if (role.PropertyGroup.Target == null)
        {
            return;
        }
        if (!role.SkillGroup.Power.CheckRange())
        {
            return;
        }
        if (role.SkillGroup.Power.Lock)
            return;

        if (role.SkillGroup.Power.SkillType != SkillType.active)
            return;

        role.SkillGroup.Power.OnSkillStart();
        role.SetState(eActionState.Attack);
    }

    /// <summary>
    /// Unlike CheckSkill, this refuses to start unless the role is currently Idle or Move.
    /// </summary>
    protected void CheckAttack()
    {
        if (role.CurrentState != eActionState.Idle && role.CurrentState != eActionState.Move)
            return;

        if (role.SkillGroup.Attack.CoolDown > 0)
        {
            return;
        }
        if (role.PropertyGroup.Target == null)
        {
            return;
        }
        // Relies on TargetRange cached by CheckTarget, so CheckTarget must run earlier in the same
        // frame.
        if (role.PropertyGroup.TargetRange <= role.GetProperty(ePropertyType.AttackRange))
        {
            role.SkillGroup.Attack.OnSkillStart();
            role.SetState(eActionState.Attack);
        }
    }
}

///<summary>
/// 准备状态
///</summary>
public class WaitState : ActionState
{
    float speed;
    public WaitState(Role role) : base(role)
    {
        state = eActionState.Wait;
    }

    public override void OnStart(params object[] p)
    {
        // Reads the animator's current Speed so the blend eases down from wherever the previous
        // state left it.
        speed = role.Animator.GetFloat("Speed");
        role.Animator.CrossFadeInFixedTime("Ground", 0.15f);
        // Re-enables the collider that DeadState turns off.
        role.Model.GetComponent<CapsuleCollider>().enabled = true;
    }

    public override void Update()
    {
        // Eases Speed toward 0 at rate 5 per second; with Speed 1 and a 0.02 s frame it becomes
        // 0.9.
        speed = Mathf.Lerp(speed, 0, 5.0f * Time.deltaTime);
        if (role.Animator != null)
            role.Animator.SetFloat("Speed", speed);
    }
}

///<summary>
/// 闲置状态
///</summary>
public class IdleState : ActionState
{
    float speed;
    public IdleState(Role role) : base(role)
    {
        state = eActionState.Idle;
    }

    public override void OnStart(params object[] p)
    {
        speed = role.Animator.GetFloat("Speed");
        role.Animator.CrossFadeInFixedTime("Ground", 0.15f);
    }

    /// <summary>
    /// Each frame it retargets, then walks in the camp's battle direction if there is no target or
    /// the target is beyond AttackRange. Otherwise it tries the skill first and then the basic
    /// attack.
    /// </summary>
    public override void Update()
    {
        CheckTarget();

        if (role.PropertyGroup.Target != null)
        {
            if (role.PropertyGroup.TargetRange > role.GetProperty(ePropertyType.AttackRange))
            {
                role.SetState(eActionState.Move, Singleton<BattleCenter>.Instance.BattleDirection(role.Camp));
            }
            else
            {
                CheckSkill();
                CheckAttack();
            }
        }
        else
        {
            role.SetState(eActionState.Move, Singleton<BattleCenter>.Instance.BattleDirection(role.Camp));
        }

        // Decays twice as fast as WaitState (rate 10).
        speed = Mathf.Lerp(speed, 0, 10.0f * Time.deltaTime);
        role.Animator.SetFloat("Speed", speed);
    }
}

///<summary>
/// 移动状态
///</summary>
public class MoveState : ActionState
{
    Vector3 direct;
    float speed;
    public MoveState(Role role) : base(role)
    {
        state = eActionState.Move;
    }

    public override void OnStart(params object[] p)
    {
        // The first argument must be a boxed Vector3, or the cast throws; IdleState supplies the
        // camp's battle direction.
        direct = (Vector3)p[0];
        speed = role.Animator.GetFloat("Speed");
        role.Animator.CrossFadeInFixedTime("Ground", 0.15f);
    }

    public override void Update()
    {
        CheckTarget();

        // With a target, it faces and walks straight toward it, handing back to Idle once closer
        // than AttackRange so Idle can attack. Without one, it walks along the stored direction.
        if (role.PropertyGroup.Target != null)
        {
            role.Model.transform.LookAt(role.PropertyGroup.Target.Model.transform);
            Vector3 d = role.PropertyGroup.Target.Model.transform.position - role.Model.transform.position;
            if (d.magnitude >= role.GetProperty( ePropertyType.AttackRange))
            {
                // Distance per second is the eased Speed times MoveSpeed, so the unit accelerates:
                // Speed 0.5 and MoveSpeed 4 give 2 units per second.
                role.Model.transform.Translate(speed * role.GetProperty(ePropertyType.MoveSpeed) * d.normalized * Time.deltaTime, Space.World);
            }
            else
            {
                role.SetState(eActionState.Idle);
            }
        }
        else
        {
            role.Model.transform.Translate(speed * role.GetProperty(ePropertyType.MoveSpeed) * direct * Time.deltaTime, Space.World);
            role.Model.transform.LookAt(role.Model.transform.position + direct);
        }
        // Eases Speed toward 1 at rate 6 per second, which ramps up both the run blend and the
        // actual move rate.
        speed = Mathf.Lerp(speed, 1, 6.0f * Time.deltaTime);
        role.Animator.SetFloat("Speed", speed);
    }
}

///<summary>
/// 攻击状态
///</summary>
public class AttackState : ActionState
{
    public AttackState(Role role) : base(role)
    {
        state = eActionState.Attack;
    }

    public override void OnStart(params object[] p)
    {
        // Target must be non-null here; both entry paths, CheckSkill and CheckAttack, check this
        // before switching.
        role.Model.transform.LookAt(role.PropertyGroup.Target.Model.transform);
    }

    public override void OnMsg(params object[] p)
    {
        // The first argument must be a string; any op other than "ActionDone" is ignored.
        string op = (string)p[0];
        if (op == "ActionDone")
        {
            role.SetState(eActionState.Idle);
        }
    }
}

///<summary>
/// 死亡状态
///</summary>
public class DeadState : ActionState
{
    /// <summary>
    /// Timeline: wait deadDelay (1 s), then sink at downSpeed for downTime (4 s), about 2 units
    /// down, before the role is cleared.
    /// </summary>
    float deadCount = 0.0f;
    float deadDelay = 1.0f;
    #region 下沉
    float downSpeed = 0.5f;
    float downTime = 4f;
    #endregion
    public DeadState(Role role) : base(role)
    {
    }

    public override void OnStart(params object[] p)
    {
        // Turns off collision and navigation, drops all skills, spawns the death effect and
        // notifies BattleCenter before the sinking begins.
        role.Animator.CrossFadeInFixedTime("Dead", 0.15f);
        role.Model.GetComponent<CapsuleCollider>().enabled = false;
        role.Model.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        role.SkillGroup.Clear();
        EffectCenter.Instance.NewEffect("VFX_Death", role.Model);
        Singleton<BattleCenter>.Instance.OnRoleDead(role);

        // Resets the timers so a reused instance starts the timeline over.
        downTime = 4f;
        deadCount = 0.0f;
    }

    public override void Update()
    {
        deadCount += Time.deltaTime;

        if (deadCount < deadDelay)
            return;

        downTime -= Time.deltaTime;
        // A missing model skips straight to ClearRole.
        if (downTime > 0 && role.Model != null)
        {
            role.Model.transform.Translate(Vector3.down * downSpeed * Time.deltaTime, Space.World);
        }
        else
        {
            Singleton<BattleCenter>.Instance.ClearRole(role);
        }
    }
}

///<summary>
/// 庆祝状态
///</summary>
public class CheerState : ActionState
{
    public CheerState(Role role) : base(role)
    {
    }

    public override void OnStart(params object[] p)
    {
        //播放欢呼动作
        role.Animator.CrossFadeInFixedTime("Cheer", 0.15f);
    }
}
