// Stand-in for the Unity engine's physics: axis-aligned boxes, trigger and collision messages each fixed step, Linecast and BoxCastAll.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        internal abstract void Box(out Vector3 min, out Vector3 max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box stays axis-aligned and ignores the transform's rotation and scale, unlike
        /// Unity's BoxCollider, which turns and scales with it.
        /// </summary>
        internal override void Box(out Vector3 min, out Vector3 max)
        {
            var worldCenter = transform.TransformPoint(center);
            min = worldCenter - size / 2;
            max = worldCenter + size / 2;
        }
    }

    public class Rigidbody : Component { }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Active(int layerMask) =>
            Host.colliders.Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && (layerMask & 1 << c.gameObject.layer) != 0);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = default;
            var nearest = float.MaxValue;
            foreach (var c in Active(layerMask))
            {
                c.Box(out var min, out var max);
                // A line that starts inside a box hits it here at distance zero, whereas Unity's
                // Linecast does not report colliders the line starts inside.
                if (Crosses(start, end, min, max, out var t) && t < nearest)
                {
                    nearest = t;
                    hitInfo = new RaycastHit { collider = c, point = Vector3.Lerp(start, end, t), distance = (end - start).magnitude * t };
                }
            }
            return hitInfo.collider is object;
        }

        // Every collider that the box touches on its way from center to maxDistance along direction; orientation is not used.
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask)
        {
            var end = center + direction.normalized * maxDistance;
            return Active(layerMask).Where(c =>
            {
                c.Box(out var min, out var max);
                return Crosses(center, end, min - halfExtents, max + halfExtents, out _);
            }).Select(c => new RaycastHit { collider = c }).ToArray();
        }

        static bool Crosses(Vector3 start, Vector3 end, Vector3 min, Vector3 max, out float t)
        {
            float enter = 0, exit = 1;
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                var d = end[i] - start[i];
                if (MathF.Abs(d) < 1e-9f)
                {
                    if (start[i] < min[i] || start[i] > max[i]) return false;
                    continue;
                }
                float a = (min[i] - start[i]) / d, b = (max[i] - start[i]) / d;
                enter = MathF.Max(enter, MathF.Min(a, b));
                exit = MathF.Min(exit, MathF.Max(a, b));
                if (enter > exit) return false;
            }
            t = enter;
            return true;
        }

        // Each fixed step: colliders on objects with a Rigidbody against all others. Overlaps with a trigger get
        // OnTriggerStay on both sides; solid ones get OnCollisionEnter on both sides when they begin.
        internal static void Step()
        {
            // Pairs on all layers are tested here, whereas Unity also skips pairs that its layer
            // collision matrix excludes.
            var active = Active(~0).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var done = new HashSet<Collider>();
            foreach (var a in active.Where(c => c.GetComponent<Rigidbody>() != null))
            {
                done.Add(a);
                a.Box(out var aMin, out var aMax);
                foreach (var b in active)
                {
                    if (done.Contains(b) || a.gameObject == b.gameObject || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                        continue;
                    b.Box(out var bMin, out var bMax);
                    if (!(aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Host.SendTrigger(a, b);
                        Host.SendTrigger(b, a);
                    }
                    else if (now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Host.SendCollision(a, b);
                        Host.SendCollision(b, a);
                    }
                }
            }
            touching = now;
        }
    }
}
