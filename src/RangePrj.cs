/*
 * Moves a projectile in an arc toward a point 0.5 units above Target. Within 0.3 units it calls
 * Action and then Clear; if Target is gone it only calls Clear.
 */
using UnityEngine;

public class RangePrj : PrjHandlerBase
{
    public Transform Target { get; set; }
    public float Speed { get; set; }
    public float ThrowPower { get; set; } = 10;
    public override void Update()
    {
        m_liftTime += Time.deltaTime;
        if (Target == null)
        {
            Clear();
            return;
        }
        Vector3 targetHeartPosition = Target.position + new Vector3(0, 0.5f, 0);
        Vector3 distance = targetHeartPosition - Projectile.position;
        float distance_mag = distance.magnitude;
        if (distance_mag <= 0.3f)
        {
            Action();
            Clear();
            return;
        }

        // m_perposeTime keeps the first estimate of flight time; for example 5 units at Speed 10
        // gives 0.5 s. Vertical speed starts at ThrowPower and eases to 0 while remaining time
        // exceeds elapsed time, then falls toward -ThrowPower.
        m_remainTime = distance_mag / Speed;

        if (m_perposeTime <= 0) // 初始状态
        {
            m_perposeTime = m_remainTime;
        }
        Vector3 move_vec = distance.normalized * Speed * Time.deltaTime;
        if (m_remainTime > m_liftTime)
        {
            move_vec.y = Mathf.Lerp(ThrowPower, 0, Smooth(m_liftTime * 2 / m_perposeTime)) * Time.deltaTime;
        }
        else
        {
            move_vec.y = Mathf.Lerp(0, -ThrowPower, 1 - Smooth(m_remainTime * 2 / m_perposeTime)) * Time.deltaTime;
        }
        Projectile.transform.position += move_vec;

        // Keeps the projectile from dropping below the aim point's height.
        if (Projectile.transform.position.y < targetHeartPosition.y)
        {
            Projectile.transform.position = new Vector3(Projectile.transform.position.x, targetHeartPosition.y, Projectile.transform.position.z);
        }

        if (move_vec.sqrMagnitude > 0.01f)
        {
            Projectile.transform.forward = move_vec.normalized;
        }

    }
    /// <summary>
    /// Square-root ease clamped to 0..1; for example 0.25 gives 0.5.
    /// </summary>
    static float Smooth(float t)
    {
        return Mathf.Sqrt(Mathf.Clamp01(t));
    }
}
