// Engine stand-in (UnityEngine): renderers as data (materials, sprite, sort order, line positions kept); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material sharedMaterialField;
        Material materialField;
        public bool enabled { get; set; } = true;
        [field: SerializeField] public int sortingOrder { get; set; }
        /// <summary>
        /// A zero-size box at the transform position; Unity gives the world bounds of the drawn
        /// geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        /// <summary>共享材质; 读 material 时第一次复制出这个渲染器自己的一份.</summary>
        public Material sharedMaterial
        {
            get { return sharedMaterialField ?? (sharedMaterialField = new Material((Shader)null) { name = "Default-Material" }); }
            set { sharedMaterialField = value; materialField = null; }
        }
        public Material material
        {
            get { return materialField ?? (materialField = sharedMaterialField = new Material(sharedMaterial)); }
            set { materialField = sharedMaterialField = value; }
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] positions = { Vector3.zero, new Vector3(0, 0, 1) };
        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        /// <summary>改点数时保留前面的点, 新点是零.</summary>
        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            positions[index] = position;
        }
        public Vector3 GetPosition(int index) { return index >= 0 && index < positions.Length ? positions[index] : Vector3.zero; }
        /// <summary>写入前 positionCount 个点 (数组多出的不要).</summary>
        public void SetPositions(Vector3[] points)
        {
            Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
        }
    }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public bool flipX { get; set; }
        [field: SerializeField] public bool flipY { get; set; }
    }

    public partial class ParticleSystem
    {
        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system.durationField; } set { system.durationField = value; } }
            public bool loop { get { return system.loopField; } set { system.loopField = value; } }
        }
        [SerializeField] float durationField = 5f;
        [SerializeField] bool loopField = true;
        public MainModule main { get { return new MainModule { system = this }; } }
    }
}
