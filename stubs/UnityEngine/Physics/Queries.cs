// Engine stand-in (UnityEngine): physics queries (rays, sphere casts, overlaps; 2D rays, box casts, overlaps) against the bounds of enabled colliders on active objects (rays against a terrain hit its heights).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        /// <summary>有刚体时是刚体的 Transform, 否则是碰撞体的.</summary>
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                var rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public struct RaycastHit2D
    {
        internal float distance;
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        /// <summary>打中了东西才为 true.</summary>
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>3D 查询: 默认层之外 Ignore Raycast 层; 触发器也算 (引擎默认).</summary>
    public static partial class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(origin, direction, out _, maxDistance, layerMask); }

        /// <summary>最近的一个命中.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (var h in Cast(origin, direction, 0f, maxDistance, layerMask, false))
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray.origin, ray.direction); }
        /// <summary>所有命中, 不排序.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            return Cast(origin, direction, 0f, Mathf.Infinity, DefaultRaycastLayers, false).ToArray();
        }

        /// <summary>球扫过的所有命中; 开始就重叠的: 距离 0, 点为零, 法线与方向相反.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask, true).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var list = new List<Collider>();
            foreach (var c in PhysicsWorld.Live(layerMask))
                if (c.GetShape().OverlapsSphere(position, radius)) list.Add(c);
            return list.ToArray();
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, bool sweep)
        {
            var hits = new List<RaycastHit>();
            var dir = direction.normalized;
            foreach (var c in PhysicsWorld.Live(layerMask))
            {
                // Only plain rays test the terrain heights. A sphere cast (sweep) skips this
                // branch and uses GetShape like any other collider, unlike Unity, which sweeps
                // against the terrain surface.
                if (c is TerrainCollider tc && tc.terrainData != null && !sweep)
                {
                    if (dir != Vector3.zero && tc.RaycastHeights(origin, dir, maxDistance, out float td, out Vector3 tp, out Vector3 tn))
                        hits.Add(new RaycastHit { collider = c, distance = td, point = tp, normal = tn });
                    continue;
                }
                var shape = c.GetShape();
                if (sweep && shape.OverlapsSphere(origin, radius))
                {
                    hits.Add(new RaycastHit { collider = c, distance = 0, point = Vector3.zero, normal = -dir });
                    continue;
                }
                if (dir == Vector3.zero) continue;
                // For a box, Grow only pads the axis-aligned extents, so the swept sphere meets a
                // box with square corners. Near an edge or corner this can report a hit where
                // Unity's exact sphere sweep would miss.
                if (!shape.Grow(radius).Raycast(origin, dir, maxDistance, out float d, out Vector3 n)) continue;
                var at = origin + dir * d;
                var point = radius > 0 ? shape.ClosestPoint(at) : at;
                hits.Add(new RaycastHit { collider = c, distance = d, point = point, normal = n });
            }
            return hits;
        }
    }

    /// <summary>2D 查询 (XY 平面): 起点在碰撞体里也算命中 (引擎默认), 触发器也算.</summary>
    public static class Physics2D
    {
        public const int AllLayers = ~0;

        /// <summary>方向为零时只看起点落在哪个碰撞体里.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, Vector2.zero, 0f, direction, distance, layerMask);
        }

        /// <summary>盒子 (按角度转过后的外接矩形) 沿方向扫过, 返回最近的命中.</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, size, angle, direction, distance, layerMask);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (var c in PhysicsWorld.Live2D(layerMask))
            {
                var b = c.GetBounds();
                // The circle is tested against the collider's axis-aligned rectangle. A rotated
                // collider can therefore be returned where Unity, which tests the exact shape,
                // would not return it.
                var q = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                if ((q - point).sqrMagnitude <= radius * radius) list.Add(c);
            }
            return list.ToArray();
        }

        /// <summary>转过 angle 度的盒子与碰撞体矩形相交 (分离轴).</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            float rad = angle * Mathf.Deg2Rad;
            var u = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
            var v = new Vector2(-u.y, u.x);
            var h = size * 0.5f;
            var list = new List<Collider2D>();
            foreach (var c in PhysicsWorld.Live2D(layerMask))
            {
                var b = c.GetBounds();
                Vector2 bc = b.center, be = b.extents;
                var d = bc - point;
                bool apart =
                    Mathf.Abs(d.x) > be.x + h.x * Mathf.Abs(u.x) + h.y * Mathf.Abs(v.x) ||
                    Mathf.Abs(d.y) > be.y + h.x * Mathf.Abs(u.y) + h.y * Mathf.Abs(v.y) ||
                    Mathf.Abs(Vector2.Dot(d, u)) > h.x + be.x * Mathf.Abs(u.x) + be.y * Mathf.Abs(u.y) ||
                    Mathf.Abs(Vector2.Dot(d, v)) > h.y + be.x * Mathf.Abs(v.x) + be.y * Mathf.Abs(v.y);
                if (!apart) list.Add(c);
            }
            return list.ToArray();
        }

        static RaycastHit2D Cast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            float rad = angle * Mathf.Deg2Rad;
            float cos = Mathf.Abs(Mathf.Cos(rad)), sin = Mathf.Abs(Mathf.Sin(rad));
            var h = new Vector2(size.x * 0.5f * cos + size.y * 0.5f * sin, size.x * 0.5f * sin + size.y * 0.5f * cos);
            var dir = direction.normalized;
            var best = new RaycastHit2D();
            foreach (var c in PhysicsWorld.Live2D(layerMask))
            {
                // Each collider, rotated or not, is tested as its axis-aligned rectangle widened
                // by the cast box's half extents. This can give hits, or shorter distances, that
                // Unity's exact 2D shapes would not.
                var b = c.GetBounds();
                Vector2 mn = (Vector2)b.min - h, mx = (Vector2)b.max + h;
                float t;
                if (origin.x >= mn.x && origin.x <= mx.x && origin.y >= mn.y && origin.y <= mx.y) t = 0;
                else if (dir == Vector2.zero || !Slab(origin, dir, mn, mx, distance, out t)) continue;
                if (best.collider != null && t >= best.distance) continue;
                best = new RaycastHit2D { collider = c, distance = t };
            }
            return best;
        }

        static bool Slab(Vector2 o, Vector2 d, Vector2 mn, Vector2 mx, float maxDistance, out float t)
        {
            float tmin = 0, tmax = maxDistance;
            t = 0;
            for (int i = 0; i < 2; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < mn[i] || o[i] > mx[i]) return false;
                    continue;
                }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                if (t1 > t2) { var x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }
    }
}
