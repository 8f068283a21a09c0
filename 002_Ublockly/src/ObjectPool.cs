/*
 * Static registry of placed objects, and camera state for riding along with one of them.
 * ListAddObject and ListRemoveObject update ownObject and track the Camera-type object as
 * objCamera. OnCameraFollow saves the main and VR camera poses, then parents both under
 * objCamera's first grandchild at zero offset; OnCameraCancelFollowing restores them. Init must
 * run first to set mainCamera and its parent, and vrCamera must be assigned elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

//将生成的物体单独写了脚本
public static class ObjectPool
{
    //物体池
    public static List<GameObject> ownObject =new List<GameObject>();
    public static GameObject objCamera;
    public static ObjType _objType;
    public static Transform mainCamera;
    public static Transform mainCameraFather;
    public static Vector3 startPosition;
    public static Vector3 startAngle;
    public static Vector3 startVRPosition;
    public static Vector3 startVRAngle;
    public static GameObject vrCamera;
    public static bool isYuLan=false;

    public static void Init()
    {
        mainCamera = Camera.main.gameObject.transform;
        mainCameraFather = mainCamera.parent;
    }

    /// <summary>
    /// 物体池添加物体
    /// </summary>
    /// <param name="obj"></param>
    public static void ListAddObject(GameObject obj)
    {
        // The object is added before the try, so it is listed even when it has no NameInit and the
        // lookup below throws.
        ownObject.Add(obj);
        try
        {
            // A missing NameInit makes GetComponent return null, and the resulting exception is
            // swallowed. _objType is shared and overwritten on every call.
            _objType = obj.GetComponent<NameInit>().objType;
            if (_objType == ObjType.Camera)
            {
                obj.AddComponent<CruiseCameraCtl>();
                objCamera = obj;
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// 将物体从池中移除
    /// </summary>
    /// <param name="obj"></param>
    public static void ListRemoveObject(GameObject obj)
    {
        // List.Remove drops only the first matching entry.
        ownObject.Remove(obj);
        try
        {
            _objType = obj.GetComponent<NameInit>().objType; 
            if (_objType == ObjType.Camera)
            {
                // Removing any Camera-type object clears objCamera, even if it is not the one
                // stored there.
                objCamera = null;
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// 清空物体池
    /// </summary>
    public static void RemoAll()
    {
        
    }

    /// <summary>
    /// 将摄像头挂载到小车上
    /// </summary>
    public static void OnCameraFollow()
    {
        if (objCamera != null)
        {
            // Local poses are saved before reparenting so the cancel method can put both cameras
            // back. The target needs a child with its own child, or GetChild throws.
            startVRAngle = vrCamera.transform.localEulerAngles;
            startVRPosition = vrCamera.transform.localPosition;
            startAngle = mainCamera.localEulerAngles;
            startPosition = mainCamera.localPosition;
            //将摄像机挂载到小车上
            mainCamera.SetParent(objCamera.transform.GetChild(0).GetChild(0));
            vrCamera.transform.SetParent(objCamera.transform.GetChild(0).GetChild(0));
            vrCamera.transform.localEulerAngles = new Vector3(0,0,0);
            vrCamera.transform.localPosition = new Vector3(0, 0, 0);
            mainCamera.localPosition = new Vector3(0, 0, 0);
            mainCamera.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// 取消摄像头跟随
    /// </summary>
    public static void OnCameraCancelFollowing()
    {
        // The main camera is restored only outside isYuLan, and only if a camera object exists or
        // the main camera has left its original parent.
        if ((objCamera != null || mainCamera.parent != mainCameraFather)&&isYuLan==false)
        {
            mainCamera.SetParent(mainCameraFather);
            mainCamera.localPosition = startPosition;
            mainCamera.localEulerAngles = startAngle;
        }
        // The VR camera is always detached to the scene root. It then gets the pose saved by the
        // last OnCameraFollow, which is all zeros if follow never ran.
        vrCamera.transform.SetParent(null);
        vrCamera.transform.localPosition = startVRPosition;
        vrCamera.transform.localEulerAngles = startVRAngle;
    }
}
