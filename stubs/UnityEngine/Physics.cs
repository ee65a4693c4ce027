// Stand-in for the Unity engine's physics (colliders as axis-aligned boxes, rigidbodies, trigger/collision events, raycasts): not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The Rigidbody on this object or its nearest ancestor.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t is not null; t = t.parentRef)
                {
                    var rb = t.owner.GetComponent<Rigidbody>();
                    if (rb is not null) return rb;
                }
                return null;
            }
        }

        internal abstract Bounds ComputeBounds();

        internal static Vector3 Abs(Vector3 v) => new Vector3(MathF.Abs(v.x), MathF.Abs(v.y), MathF.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds ComputeBounds()
        {
            var t = transform;
            var s = t.lossyScale;
            return new Bounds(t.position + Vector3.Scale(center, s), Abs(Vector3.Scale(size, s)));
        }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        [NonSerialized] internal Vector3 lastPosition;
        [NonSerialized] internal bool hasLast;

        // The object's world movement over the last frame divided by the frame's step.
        public Vector3 velocity { get; internal set; }

        const float StepOffset = 0.3f;   // Unity's default: a ledge this low is stepped onto

        // Moves by motion unless that enters a solid (non-trigger) collider not touched before; then stays.
        public CollisionFlags Move(Vector3 motion)
        {
            // Unity's controller slides along what it meets and can complete part of a move. Here
            // the move is all or nothing, and a blocked move only reports Sides.
            Bounds from = ComputeBounds(), to = from;
            to.center += motion;
            foreach (var e in Physics.Gather())
                if (!e.c.isTrigger && !ReferenceEquals(e.c.owner, owner) && e.b.max.y > to.min.y + StepOffset
                    && to.Overlaps(e.b) && !from.Overlaps(e.b))
                    return CollisionFlags.Sides;
            transform.position += motion;
            return CollisionFlags.None;
        }

        /// <summary>
        /// Unity uses a capsule with this radius and height; here the shape is the box around it.
        /// </summary>
        internal override Bounds ComputeBounds()
        {
            var t = transform;
            return new Bounds(t.position, Abs(Vector3.Scale(new Vector3(2f * radius, height, 2f * radius), t.lossyScale)));
        }
    }

    public enum CollisionFlags { None = 0, Sides = 1 }

    public enum RigidbodyConstraints { None = 0 }

    public enum RigidbodyInterpolation { None, Interpolate }

    public class Rigidbody : Component
    {
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        [NonSerialized] public Vector3 velocity;
        [NonSerialized] public Vector3 angularVelocity;
        [NonSerialized] internal Vector3 force, torque;

        public void AddForce(Vector3 f) { force += f; }
        public void AddForce(float x, float y, float z) { force += new Vector3(x, y, z); }
        public void AddTorque(Vector3 t) { torque += t; }
        public void AddTorque(float x, float y, float z) { torque += new Vector3(x, y, z); }
    }

    [RequireComponent(typeof(Rigidbody))]
    public class ConstantForce : Behaviour
    {
        public Vector3 relativeForce;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get; internal set; }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal Vector3 hitPoint;
        internal float hitDistance;

        public Collider collider => hitCollider;
        public Rigidbody rigidbody => hitCollider is null ? null : hitCollider.attachedRigidbody;
        public Vector3 point => hitPoint;
        public float distance => hitDistance;
    }

    public static class Physics
    {
        // Current contacts: pair -> is a trigger pair.
        static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();

        readonly struct Pair : IEquatable<Pair>
        {
            internal readonly Collider a, b;
            internal Pair(Collider x, Collider y)
            {
                if (x.GetInstanceID() < y.GetInstanceID()) { a = x; b = y; } else { a = y; b = x; }
            }
            public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b);
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => HashCode.Combine(a.GetInstanceID(), b.GetInstanceID());
        }

        internal struct Entry
        {
            internal Collider c;
            internal Bounds b;
        }

        internal static void ClearContacts() { contacts.Clear(); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            var hits = Cast(origin, direction, maxDistance);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        /// <summary>
        /// Unity returns RaycastAll hits in no set order; here they come nearest first.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) =>
            Cast(origin, direction, maxDistance).ToArray();

        // Every enabled collider's box in the scene (triggers too), except boxes that contain the origin; nearest first.
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            var dir = direction.normalized;
            if (dir.sqrMagnitude == 0f) return hits;
            foreach (var e in Gather())
            {
                if (e.b.Contains(origin)) continue;
                if (e.b.IntersectRay(origin, dir, out var d) && d <= maxDistance)
                    hits.Add(new RaycastHit { hitCollider = e.c, hitPoint = origin + dir * d, hitDistance = d });
            }
            hits.Sort((x, y) => x.hitDistance.CompareTo(y.hitDistance));
            return hits;
        }

        internal static List<Entry> Gather()
        {
            var list = new List<Entry>();
            foreach (var go in Host.objects)
            {
                if (!go.Live) continue;
                foreach (var comp in go.components)
                    if (comp is Collider c && c.enabled && !c.destroyed) list.Add(new Entry { c = c, b = c.ComputeBounds() });
            }
            return list;
        }

        static bool Valid(Collider c) => !c.destroyed && c.enabled && c.owner.Live;

        internal static void UpdateControllers(float step)
        {
            foreach (var go in Host.objects)
            {
                if (!go.Live) continue;
                foreach (var comp in go.components)
                    if (comp is CharacterController cc && !cc.destroyed)
                    {
                        var p = cc.transform.position;
                        cc.velocity = cc.hasLast && step > 0f ? (p - cc.lastPosition) / step : Vector3.zero;
                        cc.lastPosition = p;
                        cc.hasLast = true;
                    }
            }
        }

        internal static void Step(float dt)
        {
            foreach (var go in Host.objects.ToArray())
            {
                if (!go.Live) continue;
                foreach (var comp in go.components.ToArray())
                    if (comp is Rigidbody rb && !rb.destroyed) Integrate(rb, dt);
            }
            // Overlaps are only reported and never pushed apart, so unlike in Unity, bodies pass
            // through each other.
            Detect();
        }

        static void Integrate(Rigidbody rb, float dt)
        {
            Vector3 f = rb.force, tq = rb.torque;
            rb.force = rb.torque = Vector3.zero;
            if (rb.isKinematic) return;
            var tr = rb.transform;
            foreach (var comp in rb.owner.components)
                if (comp is ConstantForce cf && cf.enabled && !cf.destroyed)
                    f += tr.rotation * cf.relativeForce;
            // No gravity term is ever added, so useGravity has no effect here, unlike in Unity.
            rb.velocity = (rb.velocity + f * dt) * MathF.Max(0f, 1f - rb.drag * dt);
            if (rb.velocity.sqrMagnitude > 0f && dt > 0f) tr.position += rb.velocity * dt;
            rb.angularVelocity = (rb.angularVelocity + tq * dt) * MathF.Max(0f, 1f - rb.angularDrag * dt);
            var w = rb.angularVelocity;
            float wm = w.magnitude;
            if (wm > 1e-6f && dt > 0f) tr.rotation = Quaternion.AngleAxis(wm * dt * Mathf.Rad2Deg, w / wm) * tr.rotation;
        }

        // -1: no event; 1: trigger pair; 0: collision pair.
        static int Kind(Collider a, Collider b)
        {
            if (ReferenceEquals(a.owner, b.owner)) return -1;
            var ra = a.attachedRigidbody;
            var rb = b.attachedRigidbody;
            if (ra is not null && ReferenceEquals(ra, rb)) return -1;
            if (a.isTrigger || b.isTrigger)
                return ra is not null || rb is not null || a is CharacterController || b is CharacterController ? 1 : -1;
            return (ra is not null && !ra.isKinematic) || (rb is not null && !rb.isKinematic) ? 0 : -1;
        }

        static void Detect()
        {
            var list = Gather();
            list.Sort((x, y) => x.b.min.x.CompareTo(y.b.min.x));
            var current = new Dictionary<Pair, bool>();
            for (int i = 0; i < list.Count; i++)
            {
                float maxX = list[i].b.max.x;
                for (int j = i + 1; j < list.Count && list[j].b.min.x < maxX; j++)
                {
                    if (!list[i].b.Overlaps(list[j].b)) continue;
                    int kind = Kind(list[i].c, list[j].c);
                    if (kind >= 0) current[new Pair(list[i].c, list[j].c)] = kind == 1;
                }
            }
            var exits = new List<Pair>();
            foreach (var kv in contacts)
            {
                // Only trigger pairs get an Exit. Collision pairs are dropped without the
                // OnCollisionExit that Unity sends, and neither kind gets Stay messages.
                if (current.ContainsKey(kv.Key) || !kv.Value) continue;
                var p = kv.Key;
                // An overlap that ended sends Exit; a pair lost to disable/deactivate/destroy is dropped silently.
                if (Valid(p.a) && Valid(p.b) && !p.a.ComputeBounds().Overlaps(p.b.ComputeBounds())) exits.Add(p);
            }
            var enters = new List<KeyValuePair<Pair, bool>>();
            foreach (var kv in current)
                if (!contacts.TryGetValue(kv.Key, out var was) || was != kv.Value) enters.Add(kv);
            contacts = current;
            foreach (var p in exits)
            {
                Deliver(p.a, Host.Msg.OnTriggerExit, p.b);
                Deliver(p.b, Host.Msg.OnTriggerExit, p.a);
            }
            foreach (var kv in enters)
            {
                var p = kv.Key;
                if (kv.Value)
                {
                    Deliver(p.a, Host.Msg.OnTriggerEnter, p.b);
                    Deliver(p.b, Host.Msg.OnTriggerEnter, p.a);
                }
                else
                {
                    Deliver(p.a, Host.Msg.OnCollisionEnter, MakeCollision(p.b));
                    Deliver(p.b, Host.Msg.OnCollisionEnter, MakeCollision(p.a));
                }
            }
        }

        static Collision MakeCollision(Collider other)
        {
            var rb = other.attachedRigidbody;
            var go = rb is not null ? rb.owner : other.owner;
            return new Collision { gameObject = go, transform = go.transformRef };
        }

        // To the scripts on the collider's object, and on its rigidbody's object when that is another one.
        static void Deliver(Collider self, int msg, object arg)
        {
            if (self.destroyed || self.owner is null) return;
            var go = self.owner;
            if (go.Live) Host.SendToObject(go, msg, arg);
            var rb = self.attachedRigidbody;
            if (rb is not null && !ReferenceEquals(rb.owner, go) && rb.owner.Live) Host.SendToObject(rb.owner, msg, arg);
        }
    }
}
