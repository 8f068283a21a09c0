// Engine stand-in (UnityEngine): the camera's world <-> screen math (perspective or orthographic projection over Screen's size).
namespace UnityEngine
{
    public partial class Camera
    {
        /// <summary>正在渲染的相机: 替身不渲染, 总是 null.</summary>
        public static Camera current { get { return null; } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }
        /// <summary>
        /// Sized from Screen only; Unity sizes a camera that has a target texture by that texture.
        /// </summary>
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }

        /// <summary>离相机 depth 远处, 半个画面的高度.</summary>
        float HalfHeight(float depth) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth; }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(v.z);
            float nx = v.x / (h * aspect), ny = v.y / h;
            return new Vector3(rect.x * Screen.width + (nx + 1f) * 0.5f * pixelWidth, rect.y * Screen.height + (ny + 1f) * 0.5f * pixelHeight, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = (position.x - rect.x * Screen.width) / pixelWidth * 2f - 1f;
            float ny = (position.y - rect.y * Screen.height) / pixelHeight * 2f - 1f;
            float h = HalfHeight(position.z);
            return transform.position + transform.rotation * new Vector3(nx * h * aspect, ny * h, position.z);
        }
        /// <summary>从近裁剪面上的点出发的射线.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : (origin - transform.position).normalized;
            return new Ray(origin, dir);
        }
    }
}
