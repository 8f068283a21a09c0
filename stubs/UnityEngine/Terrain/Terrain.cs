// Engine stand-in (UnityEngine): Terrain and TerrainData (a height field and splat weights the code samples and edits), the TerrainCollider's rays against the heights.
using System;

namespace UnityEngine
{
    /// <summary>高度图 (0..1, 乘 size.y 是高度) 和各层贴图的权重图; 没有设置时是平的一层.</summary>
    public class TerrainData : Object
    {
        float[,] heights = new float[33, 33];
        float[,,] alphas = new float[16, 16, 1];
        float maxHeight;

        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        /// <summary>改分辨率时高度图清零.</summary>
        public int heightmapResolution
        {
            get { return heights.GetLength(0); }
            // Any value is taken as given and the heights are cleared. Unity clamps the resolution
            // to 33..4097 and rounds it to a power of two plus one.
            set { heights = new float[value, value]; maxHeight = 0; }
        }
        public int alphamapResolution
        {
            get { return alphas.GetLength(0); }
            set { alphas = new float[value, value, alphas.GetLength(2)]; }
        }
        public int alphamapLayers
        {
            get { return alphas.GetLength(2); }
            // Unity's alphamapLayers is read-only and follows the terrain layers. Here it can be
            // set, which replaces the weights with an all-zero map of at least one layer.
            set { alphas = new float[alphas.GetLength(0), alphas.GetLength(0), Math.Max(1, value)]; }
        }

        /// <summary>[y, x] 的一块, 值 0..1.</summary>
        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            var r = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) r[y, x] = heights[yBase + y, xBase + x];
            return r;
        }
        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            for (int y = 0; y < values.GetLength(0); y++)
                for (int x = 0; x < values.GetLength(1); x++)
                    heights[yBase + y, xBase + x] = Mathf.Clamp01(values[y, x]);
            maxHeight = 0;
            foreach (var h in heights) if (h > maxHeight) maxHeight = h;
        }
        internal float MaxHeight { get { return maxHeight * size.y; } }

        /// <summary>[y, x, 层] 的一块.</summary>
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            int layers = alphas.GetLength(2);
            var r = new float[height, width, layers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < layers; l++) r[j, i, l] = alphas[y + j, x + i, l];
            return r;
        }
        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                    for (int l = 0; l < map.GetLength(2); l++) alphas[y + j, x + i, l] = map[j, i, l];
        }

        /// <summary>归一化坐标 (0..1) 处双线性插值的高度 (世界单位).</summary>
        public float GetInterpolatedHeight(float x, float y)
        {
            int n = heights.GetLength(0) - 1;
            float fx = Mathf.Clamp01(x) * n, fy = Mathf.Clamp01(y) * n;
            int x0 = Math.Min((int)fx, n - 1), y0 = Math.Min((int)fy, n - 1);
            float tx = fx - x0, ty = fy - y0;
            float a = Mathf.Lerp(heights[y0, x0], heights[y0, x0 + 1], tx);
            float b = Mathf.Lerp(heights[y0 + 1, x0], heights[y0 + 1, x0 + 1], tx);
            return Mathf.Lerp(a, b, ty) * size.y;
        }
        /// <summary>归一化坐标处的法线 (相邻格的高度差).</summary>
        public Vector3 GetInterpolatedNormal(float x, float y)
        {
            int n = heights.GetLength(0) - 1;
            float dx = 1f / n, dy = 1f / n;
            float hl = GetInterpolatedHeight(x - dx, y), hr = GetInterpolatedHeight(x + dx, y);
            float hd = GetInterpolatedHeight(x, y - dy), hu = GetInterpolatedHeight(x, y + dy);
            return new Vector3((hl - hr) / (2 * dx * size.x), 1f, (hd - hu) / (2 * dy * size.z)).normalized;
        }
    }

    public class Terrain : Behaviour
    {
        /// <summary>场景里激活的地形.</summary>
        public static Terrain activeTerrain { get { return FindObjectOfType<Terrain>(); } }
        public TerrainData terrainData { get; set; }

        /// <summary>世界坐标 (x, z) 处地面的高度, 相对地形的位置.</summary>
        public float SampleHeight(Vector3 worldPosition)
        {
            if (terrainData == null) return 0f;
            var local = worldPosition - transform.position;
            var size = terrainData.size;
            return terrainData.GetInterpolatedHeight(local.x / size.x, local.z / size.z);
        }
    }

    /// <summary>地形的碰撞体: 包围盒是地形的范围, 射线打在高度面上.</summary>
    public partial class TerrainCollider
    {
        public TerrainData terrainData { get; set; }

        /// <summary>射线在一个轴上落在 [lo, hi] 之间的那段, 与 [t0, t1] 取交.</summary>
        static bool Clip(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (Mathf.Abs(d) < 1e-8f) return o >= lo && o <= hi;
            float ta = (lo - o) / d, tb = (hi - o) / d;
            if (ta > tb) { var x = ta; ta = tb; tb = x; }
            t0 = Mathf.Max(t0, ta); t1 = Mathf.Min(t1, tb);
            return t0 <= t1;
        }

        Bounds Box()
        {
            var size = terrainData.size;
            var b = new Bounds();
            b.SetMinMax(transform.position, transform.position + size);
            return b;
        }
        internal override Shape GetShape()
        {
            if (terrainData == null) return base.GetShape();
            var b = Box();
            return new Shape { center = b.center, bounds = b };
        }

        /// <summary>射线 (dir 已归一) 从上方打到高度面的距离, 点和法线.</summary>
        internal bool RaycastHeights(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0; point = Vector3.zero; normal = Vector3.up;
            if (terrainData == null) return false;
            var pos = transform.position;
            var size = terrainData.size;
            Func<Vector3, float> above = p => p.y - (pos.y + terrainData.GetInterpolatedHeight((p.x - pos.x) / size.x, (p.z - pos.z) / size.z));
            Func<Vector3, bool> inside = p => p.x >= pos.x && p.x <= pos.x + size.x && p.z >= pos.z && p.z <= pos.z + size.z;
            // 竖直向下的射线: 直接取高度
            if (Mathf.Abs(dir.x) < 1e-6f && Mathf.Abs(dir.z) < 1e-6f)
            {
                if (dir.y >= 0 || !inside(origin)) return false;
                float a = above(origin);
                if (a < 0 || a > maxDistance) return false;
                distance = a;
            }
            else
            {
                // 只看落在地形范围里, 且在最高的地面以下、地形底面以上的那一段
                float t0 = 0, t1 = maxDistance;
                float top = pos.y + terrainData.MaxHeight;
                if (!Clip(origin.x, dir.x, pos.x, pos.x + size.x, ref t0, ref t1)) return false;
                if (!Clip(origin.z, dir.z, pos.z, pos.z + size.z, ref t0, ref t1)) return false;
                if (!Clip(origin.y, dir.y, pos.y, top, ref t0, ref t1)) return false;
                const float stepLength = 0.25f;
                float prev = t0;
                float first = above(origin + dir * t0);
                // 起点在地面以下 (差一点的算正好在地面上)
                if (first < -0.01f) return false;
                bool found = first <= 0;
                distance = t0;
                for (float t = t0 + stepLength; !found; t += stepLength)
                {
                    if (t > t1) t = t1;
                    if (above(origin + dir * t) <= 0)
                    {
                        float lo = prev, hi = t;
                        for (int k = 0; k < 24; k++)
                        {
                            float mid = (lo + hi) * 0.5f;
                            if (above(origin + dir * mid) > 0) lo = mid; else hi = mid;
                        }
                        distance = hi;
                        found = true;
                        break;
                    }
                    prev = t;
                    if (t >= t1) break;
                }
                if (!found) return false;
            }
            point = origin + dir * distance;
            point = new Vector3(point.x, pos.y + terrainData.GetInterpolatedHeight((point.x - pos.x) / size.x, (point.z - pos.z) / size.z), point.z);
            normal = terrainData.GetInterpolatedNormal((point.x - pos.x) / size.x, (point.z - pos.z) / size.z);
            return true;
        }
    }
}
