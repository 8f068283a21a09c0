using UnityEngine;

/// <summary>
/// 旧场景里和 PlatformChoice 挂在一起的编辑物体 (PlatformChoice 只 GetComponent 它); 代码不在树里, 没有成员被用到.
/// </summary>
public class EditorGoods : MonoBehaviour
{
}
