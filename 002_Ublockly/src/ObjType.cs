/// <summary>
/// 放在地图上的物体的类型 (图书馆文本 Message3 的第 4 段按名字解析): 人物, 动物, 树, 花, 草, 车辆, 房屋, 道路, 小建筑, 录音, 声音, 相机, 触发器
/// </summary>
public enum ObjType
{
    Null,
    Person,
    Animal,
    Tree,
    Flower,
    Grass,
    Vehicle,
    House,
    Road,
    SmallBuilding,
    Record,
    Audio,
    Camera,
    Trigger
}
