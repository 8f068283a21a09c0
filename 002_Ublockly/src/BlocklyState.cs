/// <summary>
/// 积木动作的执行结果: 开始播放, 等待上一个动作, 跳过
/// </summary>
public enum BlocklyState
{
    Play,
    Wait,
    Skip
}
