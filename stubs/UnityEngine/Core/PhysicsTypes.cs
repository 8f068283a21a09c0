// Engine stand-in (UnityEngine): plain camera and device types (the physics types are in Physics/).
using System;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        /// <summary>
        /// Pausing also makes isStopped true here; in Unity a paused system reports isStopped
        /// false.
        /// </summary>
        public void Pause() { isPlaying = false; }
        public void Clear() { }
    }

    public partial class Camera : Behaviour
    {
        /// <summary>标着 MainCamera 的相机 (没有标的时候, 第一个相机).</summary>
        public static Camera main { get { var all = FindObjectsOfType<Camera>(); return System.Array.Find(all, c => c.CompareTag("MainCamera")) ?? (all.Length > 0 ? all[0] : null); } }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
    }
}
