/*
 * Moves this object forward each frame while turning it toward target, stopping once within one
 * unit. The turn rate grows over time, so steering tightens the longer it chases.
 */
using UnityEngine;

public class NavTest : MonoBehaviour
{
    public Transform target;

    public float speed;

    public float rotaSpeed;
    public float rotaPow;

    // Update is called once per frame
    public void Update()
    {
        if (target==null)
        {
            return;
        }
        if ((target.position - this.transform.position).magnitude < 1)
        {
            return;
        }
        // rotaSpeed grows by rotaPow per second until it passes 15. It is never reset, so it keeps
        // its grown value across later chases.
        if (rotaSpeed <= 15)
        {
           

            rotaSpeed += rotaPow * Time.deltaTime;
        }
        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        Quaternion lookRotation = Quaternion.LookRotation((target.position - this.transform.position).normalized, this.transform.up);
        // t is rotaSpeed * deltaTime. At 15 and 60 fps, t is 0.25, so each frame covers a quarter
        // of the remaining turn.
        this.transform.rotation = Quaternion.LerpUnclamped(this.transform.rotation, lookRotation, rotaSpeed * Time.deltaTime);
    }
}
