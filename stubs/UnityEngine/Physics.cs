// Stand-in for the Unity engine's physics (UnityEngine): rigid bodies, sphere/box colliders, contacts, triggers, raycasts.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Only two modes exist in this stub, while Unity's ForceMode also has Acceleration and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1 }

    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> All = new List<Rigidbody>();
        Vector3 mVelocity;
        internal Vector3 pendingForce;          // dv per second accumulated for the next step
        internal bool sleeping, hasMovePos, hasMoveRot;
        internal Vector3 movePos;
        internal Quaternion moveRot;

        public Rigidbody() { All.Add(this); }

        public Vector3 velocity { get { return mVelocity; } set { mVelocity = value; if (value.sqrMagnitude > 0f) sleeping = false; } }
        /// <summary>
        /// This value is stored but never applied, because the step in this stub never rotates a
        /// body, unlike Unity, which integrates angular velocity.
        /// </summary>
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic || force.sqrMagnitude == 0f) return;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: pendingForce = pendingForce + force / m; break;
                case ForceMode.Impulse: mVelocity = mVelocity + force / m; break;
            }
            sleeping = false;
        }
        /// <summary>
        /// A body only leaves or enters sleep through these calls, a force, an impulse or a nonzero
        /// velocity. The step never puts a slow body to sleep on its own, unlike Unity.
        /// </summary>
        public void Sleep() { sleeping = true; }
        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() { return sleeping; }
        public void MovePosition(Vector3 position) { movePos = position; hasMovePos = true; }
        public void MoveRotation(Quaternion rot) { moveRot = rot; hasMoveRot = true; }
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> All = new List<Collider>();
        public Collider() { All.Add(this); }
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    /// <summary>
    /// In this stub a box serves only as a fixed obstacle or an overlap shape. The step moves and
    /// pushes out only sphere colliders, so a rigidbody carrying only box colliders never falls or
    /// collides, unlike Unity.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Rigidbody rigidbody { get; internal set; }
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null; } }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector2 textureCoord { get; internal set; }
        public Transform transform
        {
            get { if (collider == null) return null; var rb = collider.attachedRigidbody; return rb != null ? rb.transform : collider.transform; }
        }
    }

    public static class Physics
    {
        static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity { get; set; } = DefaultGravity;
        const float TouchSlop = 0.001f;
        const int Iterations = 4;

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) a, (Collider, Collider) b) { return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2); }
            public int GetHashCode((Collider, Collider) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
        }
        // Collision pairs: (dynamic sphere, other collider); trigger pairs: (body collider, trigger collider).
        static HashSet<(Collider, Collider)> sContacts = new HashSet<(Collider, Collider)>(new PairComparer());
        static HashSet<(Collider, Collider)> sTriggers = new HashSet<(Collider, Collider)>(new PairComparer());

        struct Contact { public SphereCollider a; public Collider b; public Vector3 point, normal, va, vb; }
        struct Msg { public GameObject to; public string name; public object arg; }

        internal static void Reset()
        {
            gravity = DefaultGravity;
            Rigidbody.All.Clear(); Collider.All.Clear();
            sContacts.Clear(); sTriggers.Clear();
        }

        internal static void Step(float dt)
        {
            Rigidbody.All.RemoveAll(r => r == null);
            Collider.All.RemoveAll(c => c == null);
            var bodies = Rigidbody.All.ToArray();
            var colliders = new List<Collider>();
            var rbOf = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance);
            foreach (var c in Collider.All)
                if (c.Live && !rbOf.ContainsKey(c)) { colliders.Add(c); rbOf[c] = c.attachedRigidbody; }

            // Scripted moves of bodies (kinematic or not) land at the step.
            foreach (var b in bodies)
            {
                if (b.hasMovePos) { b.hasMovePos = false; if (b.gameObject.activeInHierarchy) b.transform.position = b.movePos; }
                if (b.hasMoveRot) { b.hasMoveRot = false; if (b.gameObject.activeInHierarchy) b.transform.rotation = b.moveRot; }
            }

            // Dynamic spheres: live, non-trigger spheres on awake non-kinematic active bodies.
            var spheres = new List<SphereCollider>();
            var moving = new HashSet<Rigidbody>(ReferenceEqualityComparer.Instance);
            foreach (var c in colliders)
            {
                var rb = rbOf[c];
                if (c is SphereCollider s && !c.isTrigger && rb != null && !rb.isKinematic && !rb.sleeping && rb.gameObject.activeInHierarchy)
                { spheres.Add(s); moving.Add(rb); }
            }
            var impact = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);
            foreach (var b in bodies)
            {
                if (!moving.Contains(b)) { b.pendingForce = Vector3.zero; continue; }
                var v = b.velocity;
                if (b.useGravity) v = v + gravity * dt;
                v = v + b.pendingForce * dt;
                b.pendingForce = Vector3.zero;
                if (b.drag > 0f) v = v * Math.Max(0f, 1f - b.drag * dt);
                SetV(b, v);
                impact[b] = v;
                b.transform.position = b.transform.position + v * dt;
            }

            // Push dynamic spheres out of solid colliders; remember touching pairs.
            var touching = new Dictionary<(Collider, Collider), Contact>(new PairComparer());
            for (int it = 0, pushed = 1; it < Iterations && pushed > 0; it++)
            {
                pushed = 0;
                for (int i = 0; i < spheres.Count; i++)
                {
                    var s = spheres[i]; var rb = rbOf[s];
                    foreach (var o in colliders)
                    {
                        if (o.isTrigger || ReferenceEquals(o, s)) continue;
                        var orb = rbOf[o];
                        if (orb != null && ReferenceEquals(orb, rb)) continue;
                        bool otherDynamic = o is SphereCollider os && moving.Contains(orb) && spheres.Contains(os);
                        if (otherDynamic && spheres.IndexOf((SphereCollider)o) < i) continue;
                        Vector3 c = s.WorldCenter; float r = s.WorldRadius;
                        if (!Closest(o, c, out Vector3 p, out Vector3 n, out float d)) continue;
                        if (d > r + TouchSlop) continue;
                        touching[(s, o)] = new Contact { a = s, b = o, point = p, normal = n, va = impact.TryGetValue(rb, out var iv) ? iv : rb.velocity, vb = orb != null ? (impact.TryGetValue(orb, out var ov) ? ov : orb.velocity) : Vector3.zero };
                        if (d >= r) continue;
                        float push = r - d; pushed++;
                        if (otherDynamic)
                        {
                            Move(rb, n * (push * 0.5f)); Move(orb, n * (-push * 0.5f));
                            Cut(orb, n * -1f);
                        }
                        else Move(rb, n * push);
                        Cut(rb, n);
                    }
                }
            }

            var msgs = new List<Msg>();
            // Triggers: body colliders (any rigidbody, non-trigger) overlapping trigger colliders.
            var nowTrig = new HashSet<(Collider, Collider)>(new PairComparer());
            foreach (var bc in colliders)
            {
                var rb = rbOf[bc];
                if (bc.isTrigger || rb == null || !rb.gameObject.activeInHierarchy) continue;
                foreach (var tc in colliders)
                {
                    if (!tc.isTrigger) continue;
                    var trb = rbOf[tc];
                    if (trb != null && ReferenceEquals(trb, rb)) continue;
                    if (!Overlap(bc, tc)) continue;
                    var key = (bc, tc);
                    nowTrig.Add(key);
                    bool was = sTriggers.Contains(key);
                    if (was && rb.sleeping) continue;
                    string name = was ? "OnTriggerStay" : "OnTriggerEnter";
                    AddMsgs(msgs, tc, trb, name, bc);
                    AddMsgs(msgs, bc, rb, name, tc);
                }
            }
            foreach (var key in sTriggers)
            {
                if (nowTrig.Contains(key)) continue;
                var (bc, tc) = key;
                if (!bc.Live || !tc.Live) continue; // dead/disabled: dropped without Exit, like Unity
                var rb = rbOf[bc];
                if (rb == null) continue;
                AddMsgs(msgs, tc, rbOf[tc], "OnTriggerExit", bc);
                AddMsgs(msgs, bc, rb, "OnTriggerExit", tc);
            }
            sTriggers = nowTrig;

            // Collisions.
            var nowCon = new HashSet<(Collider, Collider)>(new PairComparer());
            foreach (var kv in touching)
            {
                var k = kv.Key; var ct = kv.Value;
                nowCon.Add(k);
                string name = sContacts.Contains(k) ? "OnCollisionStay" : "OnCollisionEnter";
                var arb = rbOf[ct.a]; var brb = rbOf[ct.b];
                var toA = new Collision { collider = ct.b, rigidbody = brb, relativeVelocity = ct.vb - ct.va,
                    contacts = new[] { new ContactPoint { point = ct.point, normal = ct.normal, thisCollider = ct.a, otherCollider = ct.b } } };
                var toB = new Collision { collider = ct.a, rigidbody = arb, relativeVelocity = ct.va - ct.vb,
                    contacts = new[] { new ContactPoint { point = ct.point, normal = ct.normal * -1f, thisCollider = ct.b, otherCollider = ct.a } } };
                AddMsgs(msgs, ct.b, brb, name, toB);
                AddMsgs(msgs, ct.a, arb, name, toA);
            }
            foreach (var k in sContacts)
            {
                if (nowCon.Contains(k)) continue;
                var (a, b) = k;
                if (!a.Live || !b.Live) continue;
                var arb = rbOf[a];
                if (arb != null && arb.sleeping && !arb.isKinematic) { nowCon.Add(k); continue; } // asleep: contact kept, silent
                var brb = rbOf[b];
                AddMsgs(msgs, b, brb, "OnCollisionExit", new Collision { collider = a, rigidbody = arb, contacts = new ContactPoint[0] });
                AddMsgs(msgs, a, arb, "OnCollisionExit", new Collision { collider = b, rigidbody = brb, contacts = new ContactPoint[0] });
            }
            sContacts = nowCon;

            foreach (var m in msgs)
                if (m.to != null) m.to.SendMessage(m.name, m.arg, SendMessageOptions.DontRequireReceiver);
        }

        static void SetV(Rigidbody b, Vector3 v) { bool s = b.sleeping; b.velocity = v; b.sleeping = s; }
        static void Move(Rigidbody b, Vector3 d) { b.transform.position = b.transform.position + d; }
        /// <summary>
        /// Only the inward normal part of the velocity is removed, so contacts neither bounce nor
        /// slow a sliding body. Unity's default physic material applies friction.
        /// </summary>
        static void Cut(Rigidbody b, Vector3 n)
        {
            float vn = Vector3.Dot(b.velocity, n);
            if (vn < 0f) SetV(b, b.velocity - n * vn);
        }

        static void AddMsgs(List<Msg> msgs, Collider c, Rigidbody rb, string name, object arg)
        {
            msgs.Add(new Msg { to = c.gameObject, name = name, arg = arg });
            if (rb != null && !ReferenceEquals(rb.gameObject, c.gameObject)) msgs.Add(new Msg { to = rb.gameObject, name = name, arg = arg });
        }

        static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        static Vector3 With(Vector3 v, int i, float f) { if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f; return v; }
        static Vector3 Axis(int i, float s) { return With(Vector3.zero, i, s); }

        // World normal of the box face (axis i, side sgn) at local point q; exact for any affine chain.
        static Vector3 FaceNormal(Transform t, Vector3 q, int i, float sgn)
        {
            Vector3 w = t.TransformPoint(q);
            Vector3 t1 = t.TransformPoint(q + Axis((i + 1) % 3, 1f)) - w, t2 = t.TransformPoint(q + Axis((i + 2) % 3, 1f)) - w;
            Vector3 n = Vector3.Cross(t1, t2);
            if (n.sqrMagnitude < 1e-20f) n = t.TransformDirection(Axis(i, sgn));
            n = n.normalized;
            if (Vector3.Dot(n, t.TransformPoint(q + Axis(i, sgn)) - w) < 0f) n = n * -1f;
            return n;
        }

        // Closest surface point of collider o to world point c; n points out of the surface toward c; d = signed distance (< 0 inside).
        static bool Closest(Collider o, Vector3 c, out Vector3 p, out Vector3 n, out float d)
        {
            p = n = Vector3.zero; d = 0f;
            if (o is SphereCollider s)
            {
                Vector3 oc = s.WorldCenter; float orr = s.WorldRadius;
                Vector3 dv = c - oc; float m = dv.magnitude;
                n = m > 1e-6f ? dv / m : new Vector3(0f, 1f, 0f);
                p = oc + n * orr; d = m - orr; // negative when the centre is inside
                return true;
            }
            if (o is BoxCollider b)
            {
                var t = b.transform;
                Vector3 l = t.InverseTransformPoint(c), h = b.size * 0.5f, lo = b.center - h, hi = b.center + h;
                Vector3 q = l; bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    float v = Get(l, i), a = Math.Min(Get(lo, i), Get(hi, i)), z = Math.Max(Get(lo, i), Get(hi, i));
                    if (v < a) { q = With(q, i, a); inside = false; } else if (v > z) { q = With(q, i, z); inside = false; }
                }
                if (!inside)
                {
                    p = t.TransformPoint(q); Vector3 dv = c - p; d = dv.magnitude;
                    if (d > 1e-6f) { n = dv / d; return true; }
                }
                // Inside (or on the surface): out through the nearest face, measured in world units.
                float best = float.MaxValue;
                for (int i = 0; i < 3; i++)
                    for (int sg = -1; sg <= 1; sg += 2)
                    {
                        float face = sg < 0 ? Math.Min(Get(lo, i), Get(hi, i)) : Math.Max(Get(lo, i), Get(hi, i));
                        Vector3 fq = With(l, i, face), fw = t.TransformPoint(fq);
                        float dist = (fw - c).magnitude;
                        if (dist < best) { best = dist; p = fw; n = FaceNormal(t, fq, i, sg); }
                    }
                d = -best; // negative: centre is inside by that much
                return true;
            }
            return false;
        }

        static bool Overlap(Collider body, Collider trig)
        {
            if (body is SphereCollider s) return SphereOverlaps(s.WorldCenter, s.WorldRadius, trig);
            if (trig is SphereCollider ts) return SphereOverlaps(ts.WorldCenter, ts.WorldRadius, body);
            // Box against box is tested with world-space axis-aligned bounds, so rotated boxes can
            // report an overlap where Unity's exact test would not.
            if (body is BoxCollider a && trig is BoxCollider b)
            {
                Aabb(a, out var amin, out var amax); Aabb(b, out var bmin, out var bmax);
                return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
            }
            return false;
        }
        static bool SphereOverlaps(Vector3 c, float r, Collider o) { return Closest(o, c, out _, out _, out float d) && d < r; }
        static void Aabb(BoxCollider b, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue); max = min * -1f;
            Vector3 h = b.size * 0.5f;
            for (int k = 0; k < 8; k++)
            {
                var q = b.center + new Vector3((k & 1) != 0 ? h.x : -h.x, (k & 2) != 0 ? h.y : -h.y, (k & 4) != 0 ? h.z : -h.z);
                var w = b.transform.TransformPoint(q);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(origin, direction, out _, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float len = direction.magnitude;
            if (!(len > 1e-12f) || float.IsNaN(maxDistance)) return false;
            Vector3 dir = direction / len;
            bool found = false; float best = maxDistance;
            Collider.All.RemoveAll(c => c == null);
            foreach (var c in Collider.All.ToArray())
            {
                // This stub always skips triggers, while Unity's raycast hits trigger colliders by
                // default.
                if (!c.Live || c.isTrigger || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                if (RayCollider(c, origin, dir, best, out RaycastHit h)) { hitInfo = h; best = h.distance; found = true; }
            }
            return found;
        }

        static bool RayCollider(Collider c, Vector3 o, Vector3 dir, float maxD, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (c is SphereCollider s)
            {
                Vector3 sc = s.WorldCenter; float r = s.WorldRadius;
                Vector3 m = o - sc; float b = Vector3.Dot(m, dir), cc = m.sqrMagnitude - r * r;
                if (cc <= 0f) return false; // starts inside
                float disc = b * b - cc;
                if (b > 0f || disc < 0f) return false;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0f || t > maxD) return false;
                Vector3 p = o + dir * t, n = (p - sc).normalized;
                Vector3 ld = s.transform.InverseTransformDirection(n).normalized;
                // Unity gives a texture coordinate only for mesh colliders and returns zero for
                // spheres and boxes, but this stub computes one for both.
                var uv = new Vector2(0.5f + (float)(Math.Atan2(ld.x, ld.z) / (2 * Math.PI)), 0.5f + (float)(Math.Asin(Math.Max(-1f, Math.Min(1f, ld.y))) / Math.PI));
                hit = new RaycastHit { point = p, normal = n, distance = t, collider = c, textureCoord = uv };
                return true;
            }
            if (c is BoxCollider bx)
            {
                var tr = bx.transform;
                // One world unit along the ray maps to ld in local space, so local t is the world distance.
                Vector3 lo0 = tr.InverseTransformPoint(o), ld = tr.InverseTransformPoint(o + dir) - lo0;
                Vector3 h = bx.size * 0.5f, lo = bx.center - h, hi = bx.center + h;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float sgn = 0f;
                for (int i = 0; i < 3; i++)
                {
                    float oi = Get(lo0, i), di = Get(ld, i), a = Math.Min(Get(lo, i), Get(hi, i)), z = Math.Max(Get(lo, i), Get(hi, i));
                    if (Math.Abs(di) < 1e-12f) { if (oi < a || oi > z) return false; continue; }
                    float t1 = (a - oi) / di, t2 = (z - oi) / di; float s1 = -1f;
                    if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s1 = 1f; }
                    if (t1 > tmin) { tmin = t1; axis = i; sgn = s1; }
                    if (t2 < tmax) tmax = t2;
                    if (tmin > tmax) return false;
                }
                if (axis < 0 || tmin < 0f || tmin > maxD) return false; // tmin < 0: origin inside (or box behind)
                Vector3 lp = lo0 + ld * tmin;
                Vector3 p = tr.TransformPoint(lp);
                Vector3 n = FaceNormal(tr, lp, axis, sgn);
                hit = new RaycastHit { point = p, normal = n, distance = (p - o).magnitude, collider = c, textureCoord = BoxUV(bx, lp) };
                return true;
            }
            return false;
        }

        // CONTRACT's box UV rule: r = (p - c)/s + 0.5; the face is the axis with the largest |r - 0.5|.
        internal static Vector2 BoxUV(BoxCollider b, Vector3 local)
        {
            Vector3 r = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float s = Get(b.size, i);
                r = With(r, i, Math.Abs(s) > 1e-12f ? (Get(local, i) - Get(b.center, i)) / s + 0.5f : 0.5f);
            }
            float ax = Math.Abs(r.x - 0.5f), ay = Math.Abs(r.y - 0.5f), az = Math.Abs(r.z - 0.5f);
            Vector2 uv = ay >= ax && ay >= az ? new Vector2(r.x, r.z) : ax >= az ? new Vector2(r.z, r.y) : new Vector2(r.x, r.y);
            return new Vector2(Math.Max(0f, Math.Min(1f, uv.x)), Math.Max(0f, Math.Min(1f, uv.y)));
        }
    }
}
