using UnityEngine;

/// <summary>
/// 旧场景里和 PlatformChoice 挂在一起的相机控制 (PlatformChoice 只 GetComponent 它); 代码不在树里, 没有成员被用到.
/// </summary>
public class CameraController : MonoBehaviour
{
}
