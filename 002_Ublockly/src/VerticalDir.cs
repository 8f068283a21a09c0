/// <summary>
/// 相机物体升降的方向
/// </summary>
public enum VerticalDir
{
    Up,
    Down
}
