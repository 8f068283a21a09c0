// Engine stand-in (UnityEngine, UnityEngine.UI): Canvas as data, RectTransformUtility's screen-point math, Scrollbar's value and size; nothing is drawn.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        [field: SerializeField] public RenderMode renderMode { get; set; }
        [field: SerializeField] public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// 屏幕上的点落到矩形平面上, 换成矩形的本地坐标. 没有相机 (Overlay) 时矩形的世界坐标就是屏幕像素.
        /// 射线碰不到平面时返回 false.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Ray ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - 100f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float t = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (t < 0) return false;
            localPoint = rect.InverseTransformPoint(ray.GetPoint(t));
            return true;
        }

        /// <summary>没有相机 (Overlay) 时世界坐标就是屏幕像素.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }
}

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [SerializeField] float valueField, sizeField = 0.2f;
        /// <summary>
        /// Here the value is only clamped to 0..1. Unity's Scrollbar also snaps to numberOfSteps
        /// and invokes onValueChanged when the value changes.
        /// </summary>
        public float value { get { return valueField; } set { valueField = Mathf.Clamp01(value); } }
        public float size { get { return sizeField; } set { sizeField = Mathf.Clamp01(value); } }
    }
}
