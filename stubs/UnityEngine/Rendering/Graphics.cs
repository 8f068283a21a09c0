// Engine stand-in (UnityEngine): low-level drawing (GL, Graphics.Blit, depth texture mode, shader passes) and the device's graphics caps; nothing is drawn.
using System;

namespace UnityEngine
{
    public static class GL
    {
        public const int LINES = 1;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void End() { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies nothing into dest; Unity's Blit renders source into dest.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }

    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public partial class Camera
    {
        public DepthTextureMode depthTextureMode { get; set; }

        /// <summary>视口坐标: 相机画面左下 (0,0) 到右上 (1,1); z 是离相机的深度.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, s.z);
        }
    }

    public partial class Material
    {
        public bool SetPass(int pass) { return true; }
    }

    public partial class Shader
    {
        /// <summary>
        /// Always true; Unity reports whether the shader runs on the current device.
        /// </summary>
        public bool isSupported { get { return true; } }
    }
}
