// Stand-in for Unity's physics (Unity can't run here): box colliders, cast against their world boxes.
using System;
using System.Linq;

namespace UnityEngine;

public abstract class Collider : Component
{
    public abstract Bounds bounds { get; }
}

public class BoxCollider : Collider
{
    public Vector3 center, size = Vector3.one;

    public override Bounds bounds
    {
        get
        {
            Bounds box = new() { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
            for (int i = 0; i < 8; i++)
                box.Encapsulate(transform.position + transform.rotation * Vector3.Scale(transform.lossyScale,
                    center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f))));
            return box;
        }
    }
}

public struct RaycastHit
{
    public Vector3 point;
    public Transform transform;
}

public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, float max_distance, int layer_mask) => Raycast(origin, direction, out _, max_distance, layer_mask);

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float max_distance, int layer_mask)
    {
        hit = new();
        direction = direction.normalized;
        foreach (Collider collider in Object.FindObjectsOfType<Collider>().Where(c => (layer_mask & 1 << c.gameObject.layer) != 0))
        {
            float near = 0, far = max_distance;
            Bounds box = collider.bounds;
            // Tests world axis-aligned bounds from distance 0, so a box holding the origin is hit;
            // Unity tests the rotated box and skips colliders containing the origin.
            for (int axis = 0; axis < 3; axis++)
            {
                float a = (box.min[axis] - origin[axis]) / direction[axis], b = (box.max[axis] - origin[axis]) / direction[axis];
                if (float.IsNaN(a) || float.IsNaN(b)) a = b = 0;
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near > far) continue;
            max_distance = near;
            hit = new RaycastHit { point = origin + direction * near, transform = collider.transform };
        }
        return hit.transform != null;
    }

    /// <summary>
    /// Ignores direction and max_distance and leaves point at zero; Unity sweeps the sphere along
    /// direction.
    /// </summary>
    public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float max_distance) =>
        OverlapSphere(origin, radius).Select(c => new RaycastHit { transform = c.transform }).ToArray();

    public static Collider[] OverlapSphere(Vector3 position, float radius) => Object.FindObjectsOfType<Collider>().Where(c =>
    {
        Bounds box = c.bounds;
        return Vector3.Distance(position, new Vector3(Math.Clamp(position.x, box.min.x, box.max.x), Math.Clamp(position.y, box.min.y, box.max.y),
            Math.Clamp(position.z, box.min.z, box.max.z))) <= radius;
    }).ToArray();
}
