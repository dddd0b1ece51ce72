// Stand-in for Unity's physics, kept plain: axis-aligned box colliders on layers, raycasts and
// sphere checks that ignore triggers, rigidbodies that integrate forces, gravity and drag in the
// fixed step and are pushed out of colliders that have no rigidbody, and trigger and collision
// messages sent to both objects' scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
        internal virtual (Vector3 min, Vector3 max) Box => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override (Vector3 min, Vector3 max) Box
        {
            get
            {
                // The box stays axis-aligned in world space: rotation only moves its center, where
                // Unity's box collider turns with its object.
                var s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                var c = transform.TransformPoint(center);
                return (c - s, c + s);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        [NonSerialized] internal Vector3 force;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> All() => Engine.Objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToList();

        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var c in All())
            {
                // Triggers never stop a ray here, where Unity's raycasts hit triggers by default.
                if (c.isTrigger || !InMask(c, layerMask)) continue;
                var (min, max) = c.Box;
                float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(d[i]) < 1e-8f) { miss = origin[i] < min[i] || origin[i] > max[i]; continue; }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tin) { tin = t1; axis = i; }
                    tout = Math.Min(tout, t2);
                    miss = tin > tout;
                }
                // A ray that starts inside a collider does not hit it, as in Unity.
                if (miss || axis < 0 || tin < 0 || tin > best) continue;
                best = tin;
                found = true;
                var n = Vector3.zero;
                n[axis] = -Math.Sign(d[axis]);
                hitInfo = new RaycastHit { collider = c, distance = tin, point = origin + d * tin, normal = n };
            }
            return found;
        }

        /// <summary>
        /// Triggers are ignored here, where Unity's sphere check counts triggers by default.
        /// </summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) =>
            All().Any(c => !c.isTrigger && InMask(c, layerMask) && Distance(c.Box, position) <= radius);

        static float Distance((Vector3 min, Vector3 max) b, Vector3 p)
        {
            var q = new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
            return (q - p).magnitude;
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;

        /// <summary>One fixed step: move the rigidbodies, push them out of static colliders, send the messages.</summary>
        internal static void Step(float dt)
        {
            var all = All();
            var moving = all.Where(c => c.attachedRigidbody != null).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var rb in moving.Select(c => c.attachedRigidbody).Distinct().Where(r => !r.isKinematic && r.gameObject.activeInHierarchy))
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity += rb.force * dt;
                rb.force = Vector3.zero;
                rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
                rb.transform.position += rb.velocity * dt;
                // Only colliders without a rigidbody push back, so two rigidbodies pass through
                // each other here, where Unity makes them collide.
                foreach (var mine in moving.Where(c => c.attachedRigidbody == rb && !c.isTrigger))
                    foreach (var wall in all.Where(c => !c.isTrigger && c.attachedRigidbody == null))
                    {
                        var a = mine.Box; var b = wall.Box;
                        if (!Overlap(a, b)) continue;
                        var hitVelocity = rb.velocity;
                        float best = float.PositiveInfinity; int axis = 0; float push = 0;
                        for (int i = 0; i < 3; i++)
                        {
                            float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                            if (up < best) { best = up; axis = i; push = up; }
                            if (down < best) { best = down; axis = i; push = -down; }
                        }
                        var p = rb.transform.position; p[axis] += push; rb.transform.position = p;
                        var v = rb.velocity; if (v[axis] * push < 0) v[axis] = 0; rb.velocity = v;
                        now.Add((mine, wall));
                        if (!touching.Contains((mine, wall)))
                        {
                            Engine.Send(mine.gameObject, "OnCollisionEnter", new Collision { collider = wall, relativeVelocity = hitVelocity });
                            Engine.Send(wall.gameObject, "OnCollisionEnter", new Collision { collider = mine, relativeVelocity = -hitVelocity });
                        }
                    }
            }
            foreach (var mine in moving)
                foreach (var other in all)
                {
                    if (!(mine.isTrigger || other.isTrigger) || other.attachedRigidbody == mine.attachedRigidbody) continue;
                    if (other.attachedRigidbody != null && now.Contains((other, mine))) continue;
                    if (!Overlap(mine.Box, other.Box)) continue;
                    var msg = touching.Contains((mine, other)) ? "OnTriggerStay" : "OnTriggerEnter";
                    now.Add((mine, other));
                    Engine.Send(mine.gameObject, msg, other);
                    Engine.Send(other.gameObject, msg, mine);
                }
            // A pair that stops overlapping just drops out of the set with no message, and
            // touching pairs get no repeated collision message, where Unity sends OnTriggerExit,
            // OnCollisionStay and OnCollisionExit.
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
