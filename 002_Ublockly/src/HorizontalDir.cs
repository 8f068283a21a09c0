/// <summary>
/// 相机物体水平移动的方向 (沿投影箭头的左右前后)
/// </summary>
public enum HorizontalDir
{
    Left,
    Right,
    Forward,
    Back
}
