using UnityEngine;
/// <summary>
/// 镜头控制器
/// </summary>
public class CameraCtr : MonoBehaviour
{
    public Camera Cam;
    public Transform Node;
    public float FollowLerp;
    void Update()
    {
        if (Node != null)
        {
            // Closes FollowLerp × Time.deltaTime of the gap each frame, clamped to 1; 5 at 30
            // frames a second closes a sixth.
            transform.position = Vector3.Lerp(transform.position, Node.position, FollowLerp * Time.deltaTime);
        }
    }
    public void Init(Vector3 pos)
    {
        // Snaps with no smoothing.
        transform.position = pos;
    }
}
