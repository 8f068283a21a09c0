using UnityEngine;
/// <summary>
/// 动态放大工具类
/// </summary>
public static class DynamicallyResizeTool
{
    /// <summary>
    /// 名称：判断手指之间的距离
    /// 参数：vector3 =》 （手指大于2时的）手指之间的距离
    /// </summary>
    public static Vector3 JudgeFingerDistance(Vector3 start)
    {
        // Always returns zero regardless of input.
        return new Vector3(0, 0, 0);
    }
    /// <summary>
    /// 名称：修改放大倍率
    /// 参数：当前大小,放大倍数
    /// </summary>
    public static Vector3 ChangeSize(Vector3 nowSzie, Vector3 multiple)
    {
        // Multiplies the vectors component-wise, so multiple acts as a scale factor.
        return Vector3.Scale(nowSzie, multiple);
    }
    /// <summary>
    /// 名称：放大时的位置移动
    /// 参数：当前位置,移动倍数（大小*当前手指的移动距离）
    /// </summary>
    public static Vector3 changePosition(Vector3 nowPos, Vector3 multiple)
    {
        return (nowPos + multiple);
    }
}
