using UnityEngine;

/// <summary>
/// 飞行道具基类
/// </summary>
public abstract class PrjHandlerBase
{
    public Transform Projectile { get; set; }
    public System.Action Action { get; set; }

    protected float m_liftTime;
    protected float m_remainTime;
    protected float m_perposeTime;

    public abstract void Update();

    /// <summary>
    /// Leaves SkillCenter's list and destroys the projectile object.
    /// </summary>
    public void Clear()
    {
        SkillCenter.Instance.Projectiles.Remove(this);
        if (Projectile != null)
        {
            GameObject.Destroy(Projectile.gameObject);
        }
    }
}
