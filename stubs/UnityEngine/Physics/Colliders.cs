// Engine stand-in (UnityEngine): 3D and 2D colliders; each has world-space bounds from its transform (no size given = a unit box).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>碰撞体: 世界空间的包围盒由 Transform 算出; 没有尺寸的 (Collider, MeshCollider, TerrainCollider) 按单位立方体.</summary>
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public Collider() { PhysicsWorld.colliders.Add(this); }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Bounds bounds { get { return GetShape().bounds; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual Shape GetShape() { return Shape.Box(transform, Vector3.one); }
        /// <summary>参与物理: 组件启用, 物体在场景里激活.</summary>
        internal bool Live { get { return !destroyed && m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        internal override Shape GetShape() { return Shape.Box(transform, m_Size); }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        internal override Shape GetShape()
        {
            var s = transform.lossyScale;
            float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return Shape.Sphere(transform.position, m_Radius * scale);
        }
    }

    /// <summary>网格不在这里: 按单位立方体.</summary>
    public class MeshCollider : Collider { }
    /// <summary>地形的碰撞体 (高度面在 Terrain/Terrain.cs).</summary>
    public partial class TerrainCollider : Collider { }

    /// <summary>2D 碰撞体: 在 XY 平面上的矩形包围盒.</summary>
    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;

        public Collider2D() { PhysicsWorld.colliders2D.Add(this); }

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Bounds bounds { get { return GetBounds(); } }

        internal virtual Vector2 LocalSize { get { return Vector2.one; } }
        internal Bounds GetBounds()
        {
            var t = transform;
            var s = t.lossyScale;
            var r = t.rotation;
            Vector3 ax = r * new Vector3(LocalSize.x * 0.5f * s.x, 0, 0);
            Vector3 ay = r * new Vector3(0, LocalSize.y * 0.5f * s.y, 0);
            var b = new Bounds(t.position, Vector3.zero);
            b.extents = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y), 0);
            return b;
        }
        internal Rigidbody2D Body { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal bool Live { get { return !destroyed && enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        internal override Vector2 LocalSize { get { return m_Size; } }
    }

    /// <summary>查询和步进用的形状: 轴对齐盒子或球.</summary>
    internal struct Shape
    {
        public bool sphere;
        public Vector3 center;
        public float radius;
        public Bounds bounds;

        public static Shape Box(Transform t, Vector3 size)
        {
            var s = t.lossyScale;
            var r = t.rotation;
            Vector3 ax = r * new Vector3(size.x * 0.5f * s.x, 0, 0);
            Vector3 ay = r * new Vector3(0, size.y * 0.5f * s.y, 0);
            Vector3 az = r * new Vector3(0, 0, size.z * 0.5f * s.z);
            var b = new Bounds(t.position, Vector3.zero);
            b.extents = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                                    Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            // Only the axis-aligned box around the rotated collider is kept. Raycasts, sweeps and
            // overlaps therefore treat a rotated BoxCollider as that larger enclosing box, unlike
            // Unity, which tests the oriented box itself.
            return new Shape { center = b.center, bounds = b };
        }
        public static Shape Sphere(Vector3 c, float r)
        {
            return new Shape { sphere = true, center = c, radius = r, bounds = new Bounds(c, Vector3.one * (2 * r)) };
        }

        /// <summary>加厚 pad 后的形状 (球扫描用).</summary>
        public Shape Grow(float pad)
        {
            if (sphere) return Sphere(center, radius + pad);
            var b = bounds;
            b.extents += Vector3.one * pad;
            return new Shape { center = center, bounds = b };
        }

        public Vector3 ClosestPoint(Vector3 p)
        {
            if (!sphere) return bounds.ClosestPoint(p);
            var d = p - center;
            return d.magnitude <= radius ? p : center + d.normalized * radius;
        }

        public bool Contains(Vector3 p)
        {
            return sphere ? (p - center).sqrMagnitude <= radius * radius : bounds.Contains(p);
        }

        public bool OverlapsSphere(Vector3 c, float r)
        {
            return (ClosestPoint(c) - c).sqrMagnitude <= r * r;
        }

        /// <summary>射线 (dir 已归一) 从外面进入形状的距离和法线; 起点在里面不算 (同引擎).</summary>
        public bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            if (Contains(origin)) return false;
            if (sphere)
            {
                var oc = origin - center;
                float b = Vector3.Dot(oc, dir);
                float c = oc.sqrMagnitude - radius * radius;
                float disc = b * b - c;
                if (disc < 0) return false;
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0 || t > maxDistance) return false;
                distance = t;
                normal = (origin + dir * t - center).normalized;
                return true;
            }
            Vector3 mn = bounds.min, mx = bounds.max;
            float tmin = 0, tmax = maxDistance;
            int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < mn[i] || origin[i] > mx[i]) return false;
                    continue;
                }
                float inv = 1f / dir[i];
                float t1 = (mn[i] - origin[i]) * inv, t2 = (mx[i] - origin[i]) * inv;
                float s = -1;
                if (t1 > t2) { var x = t1; t1 = t2; t2 = x; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0) return false;
            distance = tmin;
            normal = Vector3.zero;
            normal[axis] = sign;
            return true;
        }

        /// <summary>两形状相交 (slop 以内的接触也算): 法线从 other 指向 this, 深度, 接触点.</summary>
        public bool Penetration(Shape other, float slop, out Vector3 normal, out float depth, out Vector3 point)
        {
            normal = Vector3.up; depth = 0; point = center;
            if (sphere && other.sphere)
            {
                var d = center - other.center;
                float dist = d.magnitude;
                if (dist > radius + other.radius + slop) return false;
                normal = dist > 1e-6f ? d / dist : Vector3.up;
                depth = radius + other.radius - dist;
                point = other.center + normal * other.radius;
                return true;
            }
            if (sphere || other.sphere)
            {
                var s = sphere ? this : other;
                var box = sphere ? other : this;
                var q = box.bounds.ClosestPoint(s.center);
                var d = s.center - q;
                float dist = d.magnitude;
                if (dist > s.radius + slop) return false;
                if (dist > 1e-6f)
                {
                    var n = d / dist;
                    normal = sphere ? n : -n;
                    depth = s.radius - dist;
                    point = q;
                    return true;
                }
                // 球心在盒子里: 按包围盒处理
            }
            Bounds a = bounds, b = other.bounds;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = Mathf.Min(a.max[i], b.max[i]) - Mathf.Max(a.min[i], b.min[i]);
                if (o < -slop) return false;
                if (o < best)
                {
                    best = o;
                    normal = Vector3.zero;
                    normal[i] = a.center[i] >= b.center[i] ? 1 : -1;
                }
            }
            depth = best;
            var lo = Vector3.Max(a.min, b.min);
            var hi = Vector3.Min(a.max, b.max);
            point = (lo + hi) * 0.5f;
            return true;
        }
    }

    /// <summary>场景里的碰撞体和刚体 (组件建出来时登记, 销毁的在用时清掉).</summary>
    internal static class PhysicsWorld
    {
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Collider2D> colliders2D = new List<Collider2D>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Rigidbody2D> bodies2D = new List<Rigidbody2D>();

        internal static List<Collider> Live(int layerMask)
        {
            colliders.RemoveAll(c => c.destroyed);
            var list = new List<Collider>();
            foreach (var c in colliders)
                if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            return list;
        }
        internal static List<Collider2D> Live2D(int layerMask)
        {
            colliders2D.RemoveAll(c => c.destroyed);
            var list = new List<Collider2D>();
            foreach (var c in colliders2D)
                if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            return list;
        }
    }
}
