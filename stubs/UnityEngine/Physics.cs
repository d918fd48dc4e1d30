// Stand-in for UnityEngine's physics: box, sphere and capsule (CharacterController) colliders, rigidbodies
// with gravity and forces, ray and sphere casts, trigger and collision messages, CharacterController.Move.
// Plain physics, enough for the game's scripts to run; not PhysX.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Approximates UnityEngine physics with simple geometry: shape queries treat each collider as
    /// the capsule its Proxy gives, except BoxCollider, which answers them with its oriented box.
    /// Physics.Step moves rigidbodies, then Contacts pushes overlapping solid movers apart and
    /// changes their velocities, then Triggers compares this step's overlapping pairs with the last
    /// step's to send enter, stay and exit messages. The contact and trigger pair sets are static
    /// state that Reset clears. CharacterController.Move resolves overlaps with the same Push test,
    /// and ray and sphere casts go through each collider's Cast.
    /// </summary>
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public Vector3 ClosestPoint(Vector3 p) => Vector3.Max(min, Vector3.Min(max, p));
    }

    public class PhysicMaterial : Object { public float bounciness, dynamicFriction = 0.6f, staticFriction = 0.6f; }

    public abstract class Collider : Component
    {
        internal bool colliderEnabled = true;
        public bool enabled { get => colliderEnabled; set => colliderEnabled = value; }
        public bool isTrigger;
        /// <summary>
        /// Contacts reads only material for bounciness and treats the two fields as independent, so
        /// a PhysicMaterial set only on sharedMaterial gives no bounce here. In Unity, material is
        /// an instance copy of sharedMaterial, and a material set on either one takes effect.
        /// </summary>
        public PhysicMaterial material, sharedMaterial;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal bool Live => colliderEnabled && !destroyed && gameObject.activeInHierarchy;
        public Bounds bounds { get { WorldBox(out var c, out var he); return new Bounds(c, he * 2f); } }
        // The shape queries below treat the collider as the capsule its Proxy gives (a sphere when
        // both ends meet); BoxCollider overrides them with its exact box.
        /// <summary>World centre and half extents of the axis-aligned box around the shape.</summary>
        internal virtual void WorldBox(out Vector3 c, out Vector3 he) { Proxy(out var a, out var b, out float r); c = (a + b) * 0.5f; he = new Vector3(Mathf.Abs(a.x - b.x), Mathf.Abs(a.y - b.y), Mathf.Abs(a.z - b.z)) * 0.5f + Vector3.one * r; }
        /// <summary>Nearest point of the shape to p (p itself when inside).</summary>
        public virtual Vector3 ClosestPoint(Vector3 p) { Proxy(out var a, out var b, out float r); return Shapes.CapsuleClosest(a, b, r, p); }
        /// <summary>Outward direction and depth for a point inside the shape.</summary>
        internal virtual Vector3 OutwardAt(Vector3 p, out float depth) { Proxy(out var a, out var b, out float r); return Shapes.CapsuleOut(a, b, r, p, out depth); }
        /// <summary>First hit of a ray on the shape grown by r, from outside it.</summary>
        internal virtual bool Cast(Vector3 o, Vector3 d, float r, out float t, out Vector3 n) { Proxy(out var a, out var b, out float rr); return Shapes.RayCapsule(o, d, a, b, rr + r, out t, out n); }
        /// <summary>A segment and radius that stand for the shape when it moves.</summary>
        internal abstract void Proxy(out Vector3 a, out Vector3 b, out float r);
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            if (!Cast(ray.origin, ray.direction, 0, out float t, out Vector3 n) || t > maxDistance) return false;
            hit = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = this };
            return true;
        }
        internal static float MaxAbs(Vector3 v) => Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z)));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        void Frame(out Vector3 c, out Quaternion rot, out Vector3 he)
        {
            c = transform.TransformPoint(center);
            rot = transform.rotation;
            Vector3 s = transform.lossyScale;
            he = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
        }
        internal override void WorldBox(out Vector3 center, out Vector3 halfExtents)
        {
            Frame(out center, out var rot, out var he);
            Vector3 ax = rot * new Vector3(he.x, 0, 0), ay = rot * new Vector3(0, he.y, 0), az = rot * new Vector3(0, 0, he.z);
            halfExtents = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
        }
        public override Vector3 ClosestPoint(Vector3 p)
        {
            Frame(out var c, out var rot, out var he);
            Vector3 l = Quaternion.Inverse(rot) * (p - c);
            l = new Vector3(Mathf.Clamp(l.x, -he.x, he.x), Mathf.Clamp(l.y, -he.y, he.y), Mathf.Clamp(l.z, -he.z, he.z));
            return c + rot * l;
        }
        internal override Vector3 OutwardAt(Vector3 p, out float depth)
        {
            Frame(out var c, out var rot, out var he);
            Vector3 l = Quaternion.Inverse(rot) * (p - c);
            int axis = 0; depth = float.MaxValue; float sign = 1;
            for (int i = 0; i < 3; i++)
            {
                float d = he[i] - Mathf.Abs(l[i]);
                if (d < depth) { depth = d; axis = i; sign = l[i] >= 0 ? 1 : -1; }
            }
            Vector3 n = Vector3.zero; n[axis] = sign;
            return rot * n;
        }
        internal override bool Cast(Vector3 o, Vector3 d, float r, out float t, out Vector3 normal)
        {
            Frame(out var c, out var rot, out var he);
            Quaternion inv = Quaternion.Inverse(rot);
            Vector3 lo = inv * (o - c), ld = inv * d;
            he += Vector3.one * r;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float sign = 0;
            t = 0; normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ld[i]) < 1e-9f) { if (lo[i] < -he[i] || lo[i] > he[i]) return false; continue; }
                float t1 = (-he[i] - lo[i]) / ld[i], t2 = (he[i] - lo[i]) / ld[i];
                float s = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0) return false;
            t = tmin;
            Vector3 n = Vector3.zero; n[axis] = sign;
            normal = rot * n;
            return true;
        }
        internal override void Proxy(out Vector3 a, out Vector3 b, out float r)
        {
            Frame(out var c, out _, out var he);
            a = b = c;
            // When a box collider's rigidbody moves, Contacts pushes it as a sphere of its
            // smallest half extent, so its corners and long sides can sink into other colliders.
            // Unity collides the full box.
            r = Mathf.Min(he.x, Mathf.Min(he.y, he.z));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override void Proxy(out Vector3 a, out Vector3 b, out float r) { a = b = transform.TransformPoint(center); r = radius * MaxAbs(transform.lossyScale); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override void Proxy(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            r = radius * Mathf.Max(Mathf.Abs(s[(direction + 1) % 3]), Mathf.Abs(s[(direction + 2) % 3]));
            float half = Mathf.Max(0, height * Mathf.Abs(s[direction]) * 0.5f - r);
            Vector3 c = transform.TransformPoint(center), up = transform.rotation * axis;
            a = c + up * half; b = c - up * half;
        }
    }


    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2f, slopeLimit = 45f, minMoveDistance = 0.001f;
        /// <summary>
        /// Nothing in this stub reads this flag, so other bodies still collide with the controller
        /// when it is false. In Unity, turning it off stops them colliding with it.
        /// </summary>
        public bool detectCollisions = true;
        public CollisionFlags collisionFlags { get; private set; }
        public bool isGrounded => (collisionFlags & CollisionFlags.Below) != 0;
        public Vector3 velocity { get; private set; }

        internal override void Proxy(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
            float half = Mathf.Max(0, height * Mathf.Abs(s.y) * 0.5f - r);
            Vector3 c = transform.TransformPoint(center);
            a = c + Vector3.up * half; b = c - Vector3.up * half;
        }

        /// <summary>Moves by motion, stopping at solid colliders; sets the collision flags and sends OnControllerColliderHit.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            // The controller has no stepOffset or skinWidth, so unlike Unity's it never climbs a
            // step. slopeLimit only decides whether a floor push is turned straight up; steeper
            // ground pushes along its normal instead.
            Vector3 start = transform.position;
            CollisionFlags flags = CollisionFlags.None;
            var hits = new List<ControllerColliderHit>();
            if (!enabled || !gameObject.activeInHierarchy || motion.magnitude < minMoveDistance) return flags;
            var solids = Physics.Live().Where(c => !c.isTrigger && c != this && !c.transform.IsChildOf(transform)).ToList();
            Proxy(out _, out _, out float r);
            int steps = Mathf.Max(1, Mathf.CeilToInt(motion.magnitude / Mathf.Max(0.05f, r * 0.5f)));
            for (int s = 0; s < steps; s++)
            {
                transform.position += motion / steps;
                for (int iter = 0; iter < 4; iter++)
                {
                    bool moved = false;
                    foreach (var col in solids)
                    {
                        Proxy(out var a, out var b, out r);
                        if (!Physics.Push(a, b, r, col, out Vector3 push, out Vector3 n, out Vector3 point)) continue;
                        if (n.y > 0.5f && motion.y <= 0 && Vector3.Angle(n, Vector3.up) <= slopeLimit + 1f)
                        {
                            // standing on it: lift straight up, so walking on a slope doesn't slide back
                            float up = Vector3.Dot(push, n) / Mathf.Max(n.y, 1e-3f);
                            push = new Vector3(0, Mathf.Min(up, push.magnitude * 4f), 0);
                        }
                        transform.position += push;
                        moved = true;
                        flags |= n.y > 0.5f && motion.y <= 0 ? CollisionFlags.Below : n.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
                        if (!hits.Any(h => h.collider == col))
                            hits.Add(new ControllerColliderHit { collider = col, point = point });
                    }
                    if (!moved) break;
                }
            }
            collisionFlags = flags;
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            foreach (var h in hits) Messages.SendTo(gameObject, "OnControllerColliderHit", h);
            return flags;
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Vector3 point { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic, detectCollisions = true, freezeRotation;
        public RigidbodyConstraints constraints;
        internal Vector3 force;
        internal Vector3? movePosition;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        /// <summary>Pushes away from the explosion, weaker with distance out to radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 p = position, from = explosionPosition - Vector3.up * upwardsModifier;
            float dist = Vector3.Distance(p, explosionPosition);
            if (explosionRadius > 0 && dist > explosionRadius) return;
            float scale = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = (p - from).sqrMagnitude > 1e-10f ? (p - from).normalized : Vector3.up;
            AddForce(dir * explosionForce * scale, mode);
        }
        public void MovePosition(Vector3 p) => movePosition = p;
        internal bool Dynamic => !isKinematic && !destroyed && gameObject.activeInHierarchy;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        internal ContactPoint[] contactList = new ContactPoint[0];
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint GetContact(int i) => contactList[i];
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    internal static class Shapes
    {
        internal static Vector3 SegmentClosest(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float l = Vector3.Dot(ab, ab);
            return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }
        internal static Vector3 CapsuleClosest(Vector3 a, Vector3 b, float r, Vector3 p)
        {
            Vector3 s = SegmentClosest(a, b, p), d = p - s;
            return d.magnitude <= r ? p : s + d.normalized * r;
        }
        internal static Vector3 CapsuleOut(Vector3 a, Vector3 b, float r, Vector3 p, out float depth)
        {
            Vector3 d = p - SegmentClosest(a, b, p);
            depth = r - d.magnitude;
            return d.sqrMagnitude > 1e-10f ? d.normalized : Vector3.up;
        }
        internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 n)
        {
            t = 0; n = Vector3.zero;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), cc = Vector3.Dot(oc, oc) - r * r;
            if (cc < 0) return false;
            float h = b * b - cc;
            if (h < 0) return false;
            t = -b - Mathf.Sqrt(h);
            if (t < 0) return false;
            n = (o + d * t - c).normalized;
            return true;
        }
        internal static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t, out Vector3 n)
        {
            t = float.MaxValue; n = Vector3.zero;
            if ((o - SegmentClosest(a, b, o)).sqrMagnitude < r * r) return false;
            bool hit = false;
            if (RaySphere(o, d, a, r, out float ta, out _)) { t = ta; hit = true; }
            if (RaySphere(o, d, b, r, out float tb, out _) && tb < t) { t = tb; hit = true; }
            Vector3 ba = b - a, oa = o - a;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa), rdoa = Vector3.Dot(d, oa), oaoa = Vector3.Dot(oa, oa);
            float A = baba - bard * bard, B = baba * rdoa - baoa * bard, C = baba * oaoa - baoa * baoa - r * r * baba;
            float h = B * B - A * C;
            if (A > 1e-9f && h >= 0)
            {
                float tc = (-B - Mathf.Sqrt(h)) / A, y = baoa + tc * bard;
                if (tc >= 0 && y > 0 && y < baba && tc < t) { t = tc; hit = true; }
            }
            if (hit) { Vector3 p = o + d * t; n = (p - SegmentClosest(a, b, p)).normalized; }
            return hit;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers = true;
        static readonly HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> contactPairs = new HashSet<(Collider, Collider)>();

        internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); queriesHitTriggers = true; triggerPairs.Clear(); contactPairs.Clear(); }
        internal static IEnumerable<Collider> Live() => Engine.components.OfType<Collider>().Where(c => c.Live).ToList();
        static bool Hits(Collider c, int mask, QueryTriggerInteraction q) =>
            ((1 << c.gameObject.layer) & mask) != 0 && (!c.isTrigger || q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);


        static bool Cast(Vector3 o, Vector3 dir, float radius, out RaycastHit hit, float max, int mask, QueryTriggerInteraction q)
        {
            hit = default;
            float best = float.MaxValue;
            Vector3 d = dir.normalized;
            if (d == Vector3.zero) return false;
            foreach (var c in Live())
            {
                if (!Hits(c, mask, q) || !c.Cast(o, d, radius, out float t, out Vector3 n) || t > max || t >= best) continue;
                best = t;
                Vector3 center = o + d * t;
                hit = new RaycastHit { point = radius > 0 ? c.ClosestPoint(center) : center, normal = n, distance = t, collider = c };
            }
            return best < float.MaxValue;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Cast(origin, direction, 0, out _, maxDistance, layerMask, q);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Cast(origin, direction, 0, out hitInfo, maxDistance, layerMask, q);
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Cast(ray.origin, ray.direction, 0, out _, maxDistance, layerMask, q);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Cast(ray.origin, ray.direction, 0, out hitInfo, maxDistance, layerMask, q);
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Cast(origin, direction, radius, out hitInfo, maxDistance, layerMask, q);
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Cast(ray.origin, ray.direction, radius, out hitInfo, maxDistance, layerMask, q);
        public static bool SphereCast(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Cast(ray.origin, ray.direction, radius, out _, maxDistance, layerMask, q);

        /// <summary>How far a capsule (segment a-b, radius r) must move to leave col, with the contact normal and point.</summary>
        internal static bool Push(Vector3 a, Vector3 b, float r, Collider col, out Vector3 push, out Vector3 normal, out Vector3 point)
        {
            push = normal = point = Vector3.zero;
            col.WorldBox(out var bc, out var bh);
            Vector3 mn = Vector3.Min(a, b) - Vector3.one * r, mx = Vector3.Max(a, b) + Vector3.one * r;
            if (mx.x < bc.x - bh.x || mn.x > bc.x + bh.x || mx.y < bc.y - bh.y || mn.y > bc.y + bh.y || mx.z < bc.z - bh.z || mn.z > bc.z + bh.z) return false;
            Vector3 s = (a + b) * 0.5f, c = col.ClosestPoint(s);
            for (int i = 0; i < 6; i++) { s = Shapes.SegmentClosest(a, b, c); c = col.ClosestPoint(s); }
            Vector3 d = s - c;
            float dist = d.magnitude;
            if (dist >= r - 1e-4f) return false;
            if (dist > 1e-5f)
            {
                normal = d / dist;
                push = normal * (r - dist);
            }
            else
            {
                normal = col.OutwardAt(s, out float depth);
                push = normal * (depth + r);
            }
            point = c;
            return true;
        }

        static bool Overlap(Collider x, Collider y)
        {
            x.WorldBox(out var xc, out var xh); y.WorldBox(out var yc, out var yh);
            if (Mathf.Abs(xc.x - yc.x) > xh.x + yh.x || Mathf.Abs(xc.y - yc.y) > xh.y + yh.y || Mathf.Abs(xc.z - yc.z) > xh.z + yh.z) return false;
            Vector3 p = xc, q = yc;
            for (int i = 0; i < 16; i++)
            {
                q = y.ClosestPoint(p);
                Vector3 p2 = x.ClosestPoint(q);
                if ((p2 - q).sqrMagnitude < 1e-8f) return true;
                p = p2;
            }
            return (p - q).sqrMagnitude < 1e-4f;
        }

        static bool Moves(Collider c) => c is CharacterController || c.attachedRigidbody != null;

        /// <summary>(host part of the frame loop) Moves rigidbodies, resolves their contacts and sends trigger and collision messages.</summary>
        internal static void Step(float dt)
        {
            var live = Live().ToList();
            foreach (var rb in Engine.components.OfType<Rigidbody>().Where(r => !r.destroyed && r.gameObject.activeInHierarchy).ToList())
            {
                if (rb.movePosition.HasValue) { rb.transform.position = rb.movePosition.Value; rb.movePosition = null; }
                if (rb.isKinematic) { rb.force = Vector3.zero; continue; }
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity += rb.force * dt;
                rb.force = Vector3.zero;
                rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
                rb.angularVelocity *= Mathf.Clamp01(1f - rb.angularDrag * dt);
                if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) rb.velocity.x = 0;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) rb.velocity.y = 0;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) rb.velocity.z = 0;
                rb.transform.position += rb.velocity * dt;
                // Any rotation bit in constraints stops all rotation here, whereas Unity freezes
                // each axis on its own.
                if (!rb.freezeRotation && (rb.constraints & RigidbodyConstraints.FreezeRotation) == 0 && rb.angularVelocity.sqrMagnitude > 1e-10f)
                    rb.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
            }
            Contacts(live, dt);
            Triggers(live);
        }

        static void Contacts(List<Collider> live, float dt)
        {
            var now = new HashSet<(Collider, Collider)>();
            var enters = new List<(Collider, Collider, Vector3, Vector3)>();
            foreach (var mover in live.Where(c => !c.isTrigger && c.attachedRigidbody != null && c.attachedRigidbody.Dynamic && c.attachedRigidbody.detectCollisions))
            {
                var rb = mover.attachedRigidbody;
                foreach (var other in live)
                {
                    if (other == mover || other.isTrigger || !other.Live || other.attachedRigidbody == rb) continue;
                    mover.Proxy(out var a, out var b, out float r);
                    if (!Push(a, b, r, other, out Vector3 push, out Vector3 n, out Vector3 point)) continue;
                    var orb = other.attachedRigidbody;
                    Vector3 ov = orb != null ? orb.velocity : other is CharacterController cc ? cc.velocity : Vector3.zero;
                    Vector3 rel = rb.velocity - ov;
                    // Masses are ignored: two dynamic bodies split the push equally, and the other
                    // body takes half the normal velocity change. Unity weighs this response by
                    // mass.
                    bool both = orb != null && orb.Dynamic;
                    rb.transform.position += both ? push * 0.5f : push;
                    if (both) orb.transform.position -= push * 0.5f;
                    float vn = Vector3.Dot(rb.velocity - ov, n);
                    if (vn < 0)
                    {
                        // Only the mover's material sets the bounce, and the other collider's
                        // material is never read. Unity combines the materials of both colliders.
                        float bounce = mover.material != null ? mover.material.bounciness : 0f;
                        rb.velocity -= n * vn * (1f + bounce);
                        if (both) orb.velocity += n * vn * 0.5f;
                    }
                    // Sliding is slowed by a fixed share of 2*dt per step rather than by
                    // PhysicMaterial friction as in Unity. For example, at dt 0.02 the tangential
                    // speed loses 4% each step whatever the materials.
                    Vector3 tangent = Vector3.ProjectOnPlane(rb.velocity - ov, n);
                    rb.velocity -= tangent * Mathf.Clamp01(2f * dt);
                    var key = Key(mover, other);
                    if (now.Add(key) && !contactPairs.Contains(key)) enters.Add((mover, other, rel, point));
                }
            }
            contactPairs.Clear();
            foreach (var k in now) contactPairs.Add(k);
            // Only OnCollisionEnter is sent, and each Collision holds a single contact point. This
            // stub sends no OnCollisionStay or OnCollisionExit, which Unity does.
            foreach (var (m, o, rel, point) in enters)
            {
                Send(m, o, "OnCollisionEnter", new Collision { collider = o, relativeVelocity = rel, contactList = new[] { new ContactPoint { point = point } } });
                Send(o, m, "OnCollisionEnter", new Collision { collider = m, relativeVelocity = rel, contactList = new[] { new ContactPoint { point = point } } });
            }
        }

        static (Collider, Collider) Key(Collider a, Collider b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        static void Send(Collider self, Collider other, string message, object arg)
        {
            if (self.destroyed) return;
            Messages.SendTo(self.gameObject, message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Messages.SendTo(rb.gameObject, message, arg);
        }

        static void Triggers(List<Collider> live)
        {
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider x = live[i], y = live[j];
                    if (!x.isTrigger && !y.isTrigger) continue;
                    if (!Moves(x) && !Moves(y)) continue;
                    if (x.attachedRigidbody != null && x.attachedRigidbody == y.attachedRigidbody) continue;
                    if (Overlap(x, y)) now.Add(Key(x, y));
                }
            foreach (var k in triggerPairs.ToList())
                if (!now.Contains(k) && k.Item1.Live && k.Item2.Live) { Send(k.Item1, k.Item2, "OnTriggerExit", k.Item2); Send(k.Item2, k.Item1, "OnTriggerExit", k.Item1); }
            foreach (var k in now)
            {
                string m = triggerPairs.Contains(k) ? "OnTriggerStay" : "OnTriggerEnter";
                if (!k.Item1.Live || !k.Item2.Live) continue;
                Send(k.Item1, k.Item2, m, k.Item2);
                if (k.Item2.Live && k.Item1.Live) Send(k.Item2, k.Item1, m, k.Item1);
            }
            triggerPairs.Clear();
            foreach (var k in now) triggerPairs.Add(k);
        }
    }
}
