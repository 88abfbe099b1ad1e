// Stand-in for the Unity engine (UnityEngine): Camera, a top-down view at 100 pixels per unit. Not the real engine.
namespace UnityEngine;

public class Camera : Behaviour
{
    const float PixelsPerUnit = 100;

    public static Camera main
    {
        get
        {
            foreach (var go in Lifecycle.objects)
            {
                if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                var cam = go.GetComponent<Camera>();
                if (cam != null && cam.enabled) return cam;
            }
            return null;
        }
    }

    // x = 960 + (world.x - cam.x) * 100, y = 540 + (world.z - cam.z) * 100, z = cam.y - world.y.
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 cam = transform.position;
        return new Vector3(Screen.width / 2f + (position.x - cam.x) * PixelsPerUnit,
            Screen.height / 2f + (position.z - cam.z) * PixelsPerUnit, cam.y - position.y);
    }

    public Ray ScreenPointToRay(Vector3 pos)
    {
        Vector3 cam = transform.position;
        return new Ray(new Vector3(cam.x + (pos.x - Screen.width / 2f) / PixelsPerUnit, cam.y,
            cam.z + (pos.y - Screen.height / 2f) / PixelsPerUnit), Vector3.down);
    }
}
