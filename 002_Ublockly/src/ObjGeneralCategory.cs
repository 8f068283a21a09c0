/// <summary>
/// 物体的大类 (图书馆文本 Message3 的第 1 段, 也是物体名字 "类别/图标/模型" 的第一段): 建筑, 植物, 角色, 交通工具, 相机, 触发器, 效果, 形状
/// </summary>
public enum ObjGeneralCategory
{
    Building,
    Plant,
    Charactor,
    Vehicle,
    Camera,
    Trigger,
    Effects,
    Shape
}
