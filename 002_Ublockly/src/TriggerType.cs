/// <summary>
/// 触发器工具的状态: 没有, 正在改大小
/// </summary>
public enum TriggerType
{
    Null,
    Size
}
