/*
 * Counts Delay down per frame and calls Action once when it crosses zero; a non-positive start
 * never fires.
 */
using UnityEngine;
using UnityEngine.AI;
public class DelayPrj : PrjHandlerBase
{
    public float Delay { get; set; }
    public override void Update()
    {
        if (Delay > 0)
        {
            Delay -= Time.deltaTime;
            if (Delay <= 0)
            {
                Action();
            }
        }
    }
}
