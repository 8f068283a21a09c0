// Engine stand-in (UnityEngine): meshes and their renderers as data, a material's main colour by name, GL's immediate drawing calls (nothing is drawn), the camera's viewport point.

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public partial class Material
    {
        /// <summary>"_Color" 是主颜色 (color); 别的属性不画, 不记.</summary>
        public void SetColor(string name, Color value)
        {
            if (name == "_Color") color = value;
        }
        /// <summary>不画: 总是可用.</summary>
        public bool SetPass(int pass) { return true; }
    }

    /// <summary>立即模式画线: 没有画面, 调用什么也不画.</summary>
    public static class GL
    {
        public const int LINES = 1;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public partial class Camera
    {
        /// <summary>视口坐标: 画面左下 (0,0) 到右上 (1,1), z 是到相机的距离.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var s = WorldToScreenPoint(position);
            return new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, s.z);
        }
    }
}
