// Engine stand-in (UnityEngine): the mouse messages to colliders under the pointer (OnMouseDown, OnMouseUp, OnMouseUpAsButton), by a ray from the main camera.
namespace UnityEngine
{
    internal static class MouseEvents
    {
        static GameObject pressed;

        /// <summary>每帧 Update 之前: 左键按下时记下指针下的物体, 松开时发给它; 还在它上面就是点了它.</summary>
        internal static void Send()
        {
            if (Input.GetMouseButtonDown(0))
            {
                pressed = Under();
                if (pressed != null) pressed.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                var target = pressed;
                pressed = null;
                if (!target) return;
                target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                if (Under() == target) target.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            }
        }

        static GameObject Under()
        {
            var cam = Camera.main;
            if (cam == null) return null;
            return Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
        }

        internal static void Reset() { pressed = null; }
    }
}
