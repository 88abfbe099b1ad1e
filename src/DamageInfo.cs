/*
 * Screen-space text that follows a world transform, 0.3 units above it, and removes itself after 2
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
public class DamageInfo : BattleInfoHandler
{
    private float life = 2;
    Transform node;
    public override void Update()
    {
        life -= Time.deltaTime;
        if (life <= 0)
        {
            Stop();
        }
        if (node != null)
        {
            Info.transform.position = Camera.main.WorldToScreenPoint(node.transform.position + new Vector3(0, 0.3f, 0));
        }
        
    }

    /// <summary>
    /// Expects msg[0] as the Transform to follow and msg[1] as the string to display.
    /// </summary>
    public override void SetParam(params object[] msg)
    {
        node = (Transform)msg[0];
        Info.GetNode(0).GetComponent<Text>().text = (string)msg[1];
    }
}
