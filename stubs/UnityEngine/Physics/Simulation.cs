// Engine stand-in (UnityEngine): the physics step (bodies move by their velocity, overlapping bounds give trigger and collision messages) and the message argument types.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }
    /// <summary>发给一方的碰撞信息: collider 等都是另一方的.</summary>
    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Vector3 relativeVelocity { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector2 relativeVelocity { get; set; }
    }
    public class ControllerColliderHit
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }
    /// <summary>
    /// Has no members, and the physics step applies no joints; Unity's Joint2D ties two bodies
    /// together.
    /// </summary>
    public class Joint2D : Behaviour { }

    /// <summary>
    /// 每帧 FixedUpdate 之后一步: 刚体按速度移动; 然后找相交的碰撞体对, 发 Enter/Stay/Exit 消息.
    /// 触发: 一方是触发器, 且至少一方有刚体. 碰撞: 都不是触发器, 且至少一方是非运动学刚体;
    /// 碰撞时把动态刚体推出去, 去掉朝向对方的速度. 消息发给双方物体上所有的 MonoBehaviour (停用的也发, 同引擎).
    /// </summary>
    public static partial class Physics
    {
        /// <summary>
        /// The 3D step always adds this fixed value; Unity takes gravity from the settable
        /// Physics.gravity, whose default is the same.
        /// </summary>
        static readonly Vector3 gravity3D = new Vector3(0, -9.81f, 0);
        static readonly Vector2 gravity2D = new Vector2(0, -9.81f);
        /// <summary>接触的容差: 推出去之后仍算接触.</summary>
        const float Slop = 1e-3f;

        struct Pair : IEquatable<Pair>
        {
            public Component a, b;
            public bool trigger;
            public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) && trigger == o.trigger; }
            public override bool Equals(object o) { return o is Pair p && Equals(p); }
            public override int GetHashCode() { return a.GetInstanceID() * 31 + b.GetInstanceID() * 2 + (trigger ? 1 : 0); }
        }
        /// <summary>一次碰撞的接触: 点, 法线 (指向 a), a 相对 b 的速度.</summary>
        class Contact
        {
            public Vector3 point, normal, relativeVelocity;
        }
        static readonly HashSet<Pair> pairs3D = new HashSet<Pair>();
        static readonly HashSet<Pair> pairs2D = new HashSet<Pair>();

        /// <summary>播放循环每帧在 FixedUpdate 之后调用.</summary>
        internal static void Simulate()
        {
            if (Time.timeScale <= 0f) return;
            float dt = Time.fixedDeltaTime;
            Step3D(dt);
            Step2D(dt);
        }

        static void Step3D(float dt)
        {
            PhysicsWorld.bodies.RemoveAll(r => r.destroyed);
            foreach (var rb in PhysicsWorld.bodies.ToArray())
            {
                if (!rb.Live) continue;
                if (rb.movePosition.HasValue) { rb.transform.position = rb.movePosition.Value; rb.movePosition = null; }
                if (rb.moveRotation.HasValue) { rb.transform.rotation = rb.moveRotation.Value; rb.moveRotation = null; }
                if (rb.isKinematic) { rb.force = Vector3.zero; continue; }
                var v = rb.velocity;
                if (rb.useGravity) v += gravity3D * dt;
                if (rb.mass > 0) v += rb.force / rb.mass * dt;
                rb.force = Vector3.zero;
                v *= Mathf.Clamp01(1f - rb.drag * dt);
                rb.velocity = v;
                rb.transform.position += v * dt;
            }

            var live = PhysicsWorld.Live(~0);
            var rbs = new Rigidbody[live.Count];
            var shapes = new Shape[live.Count];
            for (int i = 0; i < live.Count; i++) { rbs[i] = live[i].attachedRigidbody; shapes[i] = live[i].GetShape(); }
            // 动态刚体上的碰撞体可能刚被推开过: 现算
            Shape ShapeOf(int k) { return rbs[k] != null && !rbs[k].isKinematic ? live[k].GetShape() : shapes[k]; }
            var contacts = new Dictionary<Pair, Contact>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = rbs[i], rbb = rbs[j];
                    if (ra == null && rbb == null) continue;
                    if (ra != null && ra == rbb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool moving = (ra != null && !ra.isKinematic) || (rbb != null && !rbb.isKinematic);
                    if (!trigger && !moving) continue;
                    if (!ShapeOf(i).Penetration(ShapeOf(j), trigger ? 0f : Slop, out Vector3 n, out float depth, out Vector3 point)) continue;
                    var key = new Pair { a = a, b = b, trigger = trigger };
                    contacts[key] = null;
                    if (trigger) continue;
                    Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rbb != null ? rbb.velocity : Vector3.zero;
                    contacts[key] = new Contact { point = point, normal = n, relativeVelocity = va - vb };
                    Resolve(ra, rbb, n, depth);
                }

            Send(pairs3D, contacts.Keys, (pair, phase) =>
            {
                if (pair.trigger)
                {
                    Deliver3D((Collider)pair.a, "OnTrigger" + phase, pair.b);
                    Deliver3D((Collider)pair.b, "OnTrigger" + phase, pair.a);
                    return;
                }
                // Exit 时已经没有接触点
                contacts.TryGetValue(pair, out var c);
                var toA = new Collision { collider = (Collider)pair.b };
                var toB = new Collision { collider = (Collider)pair.a };
                if (c != null)
                {
                    toA.relativeVelocity = c.relativeVelocity;
                    toB.relativeVelocity = -c.relativeVelocity;
                    // Each collision message carries one contact point; Unity may report several
                    // contacts for one collision.
                    toA.contacts = new[] { new ContactPoint { point = c.point, normal = c.normal } };
                    toB.contacts = new[] { new ContactPoint { point = c.point, normal = -c.normal } };
                }
                Deliver3D((Collider)pair.a, "OnCollision" + phase, toA);
                Deliver3D((Collider)pair.b, "OnCollision" + phase, toB);
            }, c => ((Collider)c).Live);
        }

        /// <summary>n 从 b 指向 a: 动态的一方 (两方都动态时各一半) 推出 depth, 去掉相向的速度.</summary>
        static void Resolve(Rigidbody ra, Rigidbody rb, Vector3 n, float depth)
        {
            bool da = ra != null && !ra.isKinematic, db = rb != null && !rb.isKinematic;
            float share = da && db ? 0.5f : 1f;
            if (depth > 0)
            {
                if (da) ra.transform.position += n * (depth * share);
                if (db) rb.transform.position -= n * (depth * share);
            }
            if (da) { float vn = Vector3.Dot(ra.velocity, n); if (vn < 0) ra.velocity -= n * vn; }
            if (db) { float vn = Vector3.Dot(rb.velocity, -n); if (vn < 0) rb.velocity += n * vn; }
        }

        static void Step2D(float dt)
        {
            PhysicsWorld.bodies2D.RemoveAll(r => r.destroyed);
            foreach (var rb in PhysicsWorld.bodies2D.ToArray())
            {
                if (!rb.Live) continue;
                if (rb.movePosition.HasValue) { rb.position = rb.movePosition.Value; rb.movePosition = null; }
                // Every live 2D body falls and moves by its velocity, with no kinematic or static
                // check; Unity applies no gravity to kinematic or static bodies.
                rb.velocity += gravity2D * (rb.gravityScale * dt);
                rb.position += rb.velocity * dt;
            }

            var live = PhysicsWorld.Live2D(~0);
            var rbs = new Rigidbody2D[live.Count];
            var boxes = new Bounds[live.Count];
            for (int i = 0; i < live.Count; i++) { rbs[i] = live[i].Body; boxes[i] = live[i].GetBounds(); }
            var rel = new Dictionary<Pair, Vector2>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    Rigidbody2D ra = rbs[i], rbb = rbs[j];
                    if (ra == null && rbb == null) continue;
                    if (ra != null && ra == rbb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    Bounds ba = ra != null ? a.GetBounds() : boxes[i], bb = rbb != null ? b.GetBounds() : boxes[j];
                    float slop = trigger ? 0f : Slop;
                    // 2D overlap is tested on axis-aligned bounds, so circles and rotated shapes
                    // touch as boxes; Unity tests the real collider shapes.
                    float ox = Mathf.Min(ba.max.x, bb.max.x) - Mathf.Max(ba.min.x, bb.min.x);
                    float oy = Mathf.Min(ba.max.y, bb.max.y) - Mathf.Max(ba.min.y, bb.min.y);
                    if (ox < -slop || oy < -slop) continue;
                    var key = new Pair { a = a, b = b, trigger = trigger };
                    Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rbb != null ? rbb.velocity : Vector2.zero;
                    rel[key] = va - vb;
                    if (trigger) continue;
                    Vector2 n = ox < oy ? new Vector2(ba.center.x >= bb.center.x ? 1 : -1, 0) : new Vector2(0, ba.center.y >= bb.center.y ? 1 : -1);
                    float depth = Mathf.Min(ox, oy);
                    float share = ra != null && rbb != null ? 0.5f : 1f;
                    // Any 2D body in the pair is pushed out, whatever its type; in Unity a
                    // collision moves only dynamic bodies.
                    if (ra != null)
                    {
                        if (depth > 0) ra.position += n * (depth * share);
                        float vn = Vector2.Dot(ra.velocity, n); if (vn < 0) ra.velocity -= n * vn;
                    }
                    if (rbb != null)
                    {
                        if (depth > 0) rbb.position -= n * (depth * share);
                        float vn = Vector2.Dot(rbb.velocity, -n); if (vn < 0) rbb.velocity += n * vn;
                    }
                }

            Send(pairs2D, rel.Keys, (pair, phase) =>
            {
                if (pair.trigger)
                {
                    Deliver2D((Collider2D)pair.a, "OnTrigger" + phase + "2D", pair.b);
                    Deliver2D((Collider2D)pair.b, "OnTrigger" + phase + "2D", pair.a);
                    return;
                }
                rel.TryGetValue(pair, out var v);
                Deliver2D((Collider2D)pair.a, "OnCollision" + phase + "2D", new Collision2D { collider = (Collider2D)pair.b, relativeVelocity = v });
                Deliver2D((Collider2D)pair.b, "OnCollision" + phase + "2D", new Collision2D { collider = (Collider2D)pair.a, relativeVelocity = -v });
            }, c => ((Collider2D)c).Live);
        }

        /// <summary>新的对发 Enter, 还在的发 Stay, 不再相交 (双方都还在) 的发 Exit.</summary>
        static void Send(HashSet<Pair> known, IEnumerable<Pair> current, Action<Pair, string> deliver, Func<Component, bool> live)
        {
            var cur = new HashSet<Pair>(current);
            var gone = new List<Pair>();
            foreach (var p in known) if (!cur.Contains(p)) gone.Add(p);
            foreach (var p in gone)
            {
                known.Remove(p);
                if (live(p.a) && live(p.b)) deliver(p, "Exit");
            }
            foreach (var p in cur)
            {
                bool stay = !known.Add(p);
                deliver(p, stay ? "Stay" : "Enter");
            }
        }

        static void Deliver3D(Collider self, string message, object arg)
        {
            DeliverTo(self.gameObject, message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) DeliverTo(rb.gameObject, message, arg);
        }
        static void Deliver2D(Collider2D self, string message, object arg)
        {
            DeliverTo(self.gameObject, message, arg);
            var rb = self.Body;
            if (rb != null && rb.gameObject != self.gameObject) DeliverTo(rb.gameObject, message, arg);
        }
        static void DeliverTo(GameObject go, string message, object arg)
        {
            if (go == null) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Messages.Call(c, message, arg);
        }
    }
}
