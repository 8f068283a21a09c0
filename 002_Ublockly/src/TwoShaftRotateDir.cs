/// <summary>
/// 相机物体两轴转动的方向 (预览时划屏)
/// </summary>
public enum TwoShaftRotateDir
{
    Left,
    Right,
    Up,
    Down
}
