
/// <summary>
/// 作业题目类型 (HomeworkInfoController 按题目的 type 解析): 单选, 多选, 判断
/// </summary>
public enum QuestionType
{
    None,
    SingleChoose,
    MultipleChoose,
    Judgment,
}
