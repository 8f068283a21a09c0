
/// <summary>
/// 作业题目的一个选项
/// </summary>
public class Answer
{
    /// <summary>
    /// 选项 (A, B, C ...)
    /// </summary>
    public string option;
    /// <summary>
    /// 选项内容
    /// </summary>
    public string desc;
}
