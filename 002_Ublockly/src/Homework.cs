
/// <summary>
/// 作业 (HomeworkInfoController.JsonToHomeworkList 解析的一项)
/// </summary>
public class Homework
{
    /// <summary>
    /// 课程Id
    /// </summary>
    public string courseId;
    /// <summary>
    /// 布置作业的教师
    /// </summary>
    public string teacherName;
    /// <summary>
    /// 课程名字
    /// </summary>
    public string courseName;
    /// <summary>
    /// 作业正确率
    /// </summary>
    public string accuracy;
    /// <summary>
    /// 布置时间
    /// </summary>
    public System.DateTime arrangementTime;
}
