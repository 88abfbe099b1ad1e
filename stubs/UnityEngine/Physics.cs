// Stand-in for the Unity engine (UnityEngine): colliders, Ray, RaycastHit and Physics.Raycast against enabled BoxColliders by layer. Not the real engine.
using System;

namespace UnityEngine;

public class Collider : Component
{
    public bool enabled { get; set; } = true;
}

public class BoxCollider : Collider
{
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;
}

public class CapsuleCollider : Collider { }

public class Collider2D : Behaviour { }

public class BoxCollider2D : Collider2D { }

public struct Ray
{
    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = direction.normalized;
    }

    public Vector3 origin { get; set; }
    public Vector3 direction { get; set; }
}

public struct RaycastHit
{
    public Collider collider { get; internal set; }
    public Vector3 point { get; internal set; }
    public float distance { get; internal set; }
    public Transform transform => collider == null ? null : collider.transform;
}

public static class Physics
{
    /// <summary>The nearest enabled BoxCollider on an active object of a masked layer that the ray enters
    /// within maxDistance (a ray starting inside a box does not hit it).</summary>
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        float best = float.MaxValue;
        foreach (var go in Lifecycle.objects)
        {
            if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
            foreach (var c in go.components)
            {
                if (!(c is BoxCollider box) || !box.enabled) continue;
                Vector3 scale = go.transform.lossyScale;
                // The box stays aligned with the world axes: the object's rotation turns neither
                // its center offset nor its faces, whereas a Unity BoxCollider rotates with its
                // Transform.
                Vector3 center = go.transform.position + Vector3.Scale(box.center, scale);
                Vector3 size = Vector3.Scale(box.size, scale);
                Vector3 half = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) / 2;
                if (Enter(ray, center - half, center + half, out float t) && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = box, distance = t, point = ray.origin + ray.direction * t };
                }
            }
        }
        return best < float.MaxValue;
    }

    static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

    static bool Enter(Ray ray, Vector3 min, Vector3 max, out float enter)
    {
        float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
        for (int i = 0; i < 3; i++)
        {
            float o = At(ray.origin, i), d = At(ray.direction, i), lo = At(min, i), hi = At(max, i);
            if (Math.Abs(d) < 1e-9f)
            {
                if (o < lo || o > hi) { enter = 0; return false; }
                continue;
            }
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
        }
        enter = tMin;
        return tMin >= 0 && tMin <= tMax;
    }
}
