/*
 * Moves the object along Direction at Speed each frame until Range is used up, calls StopAction
 * once, then counts down Delay and destroys the object.
 */
using UnityEngine;

public class Action_Straight : MonoBehaviour
{
    public float Range;
    public float Speed;
    public float Delay;
    public Vector3 Direction;
    public System.Action StopAction;

    private void Update() {
        if (Range > 0)
        {
            float d = Speed * Time.deltaTime;
            transform.position = transform.position + Direction * d;
            // Range shrinks by the distance moved, so it acts as the remaining travel distance.
            Range-=d;

            if (Range <= 0)
            {
                StopAction?.Invoke();
            }
        }
        else if (Delay > 0)
        {
            Delay-=Time.deltaTime;
            if (Delay <= 0)
            {
                GameObject.Destroy(gameObject);
            }
        }
    }
}
