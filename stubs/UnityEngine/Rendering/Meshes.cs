// Engine stand-in (UnityEngine): meshes and their renderers as data, a material's main colour by name.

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
    }
}
