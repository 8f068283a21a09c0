using UnityEngine;

/// <summary>
/// 旧场景 (UiManager) 的相机移动. 相机正在转动时 isRotate 为真, UiManager 这时不拖尾放置物体;
/// 转动相机的部分不在树里, 所以 isRotate 一直是假.
/// </summary>
public class CameraMove : MonoBehaviour
{
    public static bool isRotate;
}
