// Engine stand-in (UnityEngine): the immediate-mode GUI: GUI.Button answers the host's mouse press inside its rect; nothing is drawn.
namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>鼠标左键这一帧在按钮矩形里按下时为 true. GUI 坐标原点在左上角.</summary>
        public static bool Button(Rect position, Texture image)
        {
            if (!Input.GetMouseButtonDown(0)) return false;
            Vector3 m = Input.mousePosition;
            return position.Contains(new Vector2(m.x, Screen.height - m.y));
        }
    }
}
