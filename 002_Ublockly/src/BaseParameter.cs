using System.Collections.Generic;



/// <summary>
/// 返回信息
/// </summary>
public class ResultBase
{
    /// <summary>
    /// Result code the panels branch on: 0 is success. In the login and password recovery flows -1
    /// shows the not-registered panel and -2 or -3 show the error panel, while new registration
    /// sends -1 and -3 to the done-register panel.
    /// </summary>
    public int status { get; set; }
    /// <summary>
    /// Server message text; the panels only write it to the error log, on a non-zero status or on
    /// -2.
    /// </summary>
    public string msg { get; set; }
}

/// <summary>
/// 学生返回信息
/// </summary>
public class ResultMsg: ResultBase
{
    public string studentId { get; set; }
    
    public string studentInfo { get; set; }

    /// <summary>
    /// One entry per answered question, each holding the given answer next to the standard answer.
    /// </summary>
    public List<QuestionsArray> questionsArray { get; set; }

    /// <summary>
    /// Carried as plain text next to the student id and info; no panel here reads it.
    /// </summary>
    public string code { get; set; }
}



/// <summary>
/// 注册返回信息
/// </summary>
public class Register : ResultBase
{
    /// <summary>
    /// Read only when status is 0; it is then handed to ProcessController.SetUseId before the scene
    /// loads.
    /// </summary>
    public string userId { get; set; }
}

/// <summary>
/// 登陆返回信息
/// </summary>
public class Login : ResultBase
{
    /// <summary>
    /// Read only when status is 0. Replies from both password login and code verification are cast
    /// to this type, so both must carry these fields.
    /// </summary>
    public string userId { get; set; }
    public string quickCode { get; set; }
}

/// <summary>
/// 班级具体信息
/// </summary>
public class ClassInfo
{
    /// <summary>
    /// 教师名称
    /// </summary>
    public string teacherName { get; set; }
    /// <summary>
    /// 教师Id
    /// </summary>
    public string teacherId { get; set; }
    /// <summary>
    /// 学校名称
    /// </summary>
    public string schoolName { get; set; }
    /// <summary>
    /// 学校Id
    /// </summary>
    public string schoolId { get; set; }
    /// <summary>
    /// 班级名称
    /// </summary>
    public string className { get; set; }
    /// <summary>
    /// 班级Id
    /// </summary>
    public string classId { get; set; }
    /// <summary>
    /// 班级创建时间
    /// </summary>
    public string createTime { get; set; }
}

/// <summary>
/// 用户信息返回
/// </summary>
public class UserInfo : ResultBase
{
    /// <summary>
    /// 头像
    /// </summary>
    public string picUrl { get; set; }
    /// <summary>
    /// 性别
    /// </summary>
    public string sex { get; set; }
    /// <summary>
    /// 昵称
    /// </summary>
    public string nickname { get; set; }
    /// <summary>
    /// 真是姓名
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 班级信息
    /// </summary>
    public ClassInfo[] classesInfo { get; set; }
}

/// <summary>
/// 作业信息
/// </summary>
public class HomeworkInfo
{
    /// <summary>
    /// 课程Id
    /// </summary>
    public string courseId { get; set; }
    /// <summary>
    /// 课程名字
    /// </summary>
    public string courseName { get; set; }
    /// <summary>
    /// 作业正确率
    /// </summary>
    public string accuracy { get; set; }
    /// <summary>
    /// 作业答案
    /// </summary>
    public string answer { get; set; }
    /// <summary>
    /// 作业时间
    /// </summary>
    public System.DateTime homeworkTime { get; set; }
}

/// <summary>
/// 作业列表
/// </summary>
public class HomeworkList : ResultBase
{
    /// <summary>
    /// 作业信息
    /// </summary>
    public HomeworkInfo[] homeworkInfos{ get; set; }
}

/// <summary>
/// 题目
/// </summary>
public class Quesgion
{
    /// <summary>
    /// 题目Id
    /// </summary>
    public string id { get; set; }
    /// <summary>
    /// 题目
    /// </summary>
    public string question { get; set; }
}

/// <summary>
/// 题目列表
/// </summary>
public class Questions : ResultBase
{
    /// <summary>
    /// 题目列表
    /// </summary>
    public Quesgion[] questions{ get; set; }
}

/// <summary>
/// 自由模式名称
/// </summary>
public class FreeModeName
{
    /// <summary>
    /// 槽位号
    /// </summary>
    public string slot;
    /// <summary>
    /// 创建名称
    /// </summary>
    public string name;
}

/// <summary>
/// 自由模式名称列表
/// </summary>
public class FreeModelNames: ResultBase
{
    /// <summary>
    /// 模式名称列表
    /// </summary>
    public FreeModeName[] mapInfos;
}

/// <summary>
/// 自由模式楼房搜索结果返回
/// </summary>
public class FreeBuilding : ResultBase
{
    /// <summary>
    /// 建筑口令
    /// </summary>
    public string code { get; set; }
    /// <summary>
    /// 建筑名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 创建时间
    /// </summary>
    public string createTime { get; set; }
    /// <summary>
    /// 修改时间
    /// </summary>
    public string updateTime { get; set; }
}

/// <summary>
/// 课程信息
/// </summary>
public class CourseInfo
{
    /// <summary>
    /// 课程Id
    /// </summary>
    public string courseId { get; set; }
    /// <summary>
    /// 课程名称
    /// </summary>
    public string showName { get; set; }
    /// <summary>
    /// 课程章节
    /// </summary>
    public string chapterId { get; set; }
    /// <summary>
    /// 课程章节名称
    /// </summary>
    public string chapterName { get; set; }
}

/// <summary>
/// 所有课程
/// </summary>
public class AllCourses : ResultBase
{
    /// <summary>
    /// 课程信息
    /// </summary>
    public CourseInfo[] courseInfos { get; set; }
}

/// <summary>
/// 课程状态
/// </summary>
public class CourseState
{
    /// <summary>
    /// 课程Id
    /// </summary>
    public string courseId { get; set; }
    /// <summary>
    /// 课程状态
    /// </summary>
    public string status { get; set; }
    /// <summary>
    /// 完成作业要求
    /// </summary>
    public string homework { get; set; }
    /// <summary>
    /// 课程名字
    /// </summary>
    public string courseName { get; set; }
}

/// <summary>
/// 体验模式课程
/// </summary>
public class AllExperience: ResultBase
{
    /// <summary>
    /// 当前课程
    /// </summary>
    public CourseState[] courseInfo { get; set; }
}

/// <summary>
/// 学生课程状态信息
/// </summary>
public class StudentCourseInfo : ResultBase
{
    /// <summary>
    /// 前往章节
    /// </summary>
    public string courseStatus { get; set; }
    /// <summary>
    /// 选课口令
    /// </summary>
    public string code { get; set; }
    /// <summary>
    /// 课程名字
    /// </summary>
    public string homework { get; set; }
    /// <summary>
    /// 章节Id
    /// </summary>
    public string chapterId { get; set; }
    /// <summary>
    /// 章节名字
    /// </summary>
    public string chapterName { get; set; }
}

/// <summary>
/// 通告信息
/// </summary>
public class NotifyInfo
{
    /// <summary>
    /// 通告Id
    /// </summary>
    public string id { get; set; }
    /// <summary>
    /// 标题
    /// </summary>
    public string title { get; set; }
    /// <summary>
    /// 内容
    /// </summary>
    public string content { get; set; }
    /// <summary>
    /// 创建时间
    /// </summary>
    public string createTime { get; set; }
}

/// <summary>
/// Response carrying recent notices, alongside the common status and message.
/// </summary>
public class RecentNotify : ResultBase
{
    /// <summary>
    /// 最近通告
    /// </summary>
    public NotifyInfo[] notifyInfos { get; set; }
}

/// <summary>
/// Response for a chapter lookup; only the chapter name comes back with the status.
/// </summary>
public class GetChapterInfo : ResultBase
{
    /// <summary>
    /// 章节名字
    /// </summary>
    public string chapterName { get; set; }
}

/// <summary>
/// 考试题目答案
/// </summary>
public class QuestionsArray
{
    /// <summary>
    /// 题目id
    /// </summary>
    public string questionsId { get; set; }
    /// <summary>
    /// 是否正确
    /// </summary>
    public string describe { get; set; }
    /// <summary>
    /// 回答
    /// </summary>
    public string answer { get; set; }
    /// <summary>
    /// 正确的回答
    /// </summary>
    public string standardAnswer { get; set; }

}


/// <summary>
/// Response carrying the speech token, alongside the common status and message.
/// </summary>
public class TtsToken : ResultBase
{
    /// <summary>
    /// 语音Token
    /// </summary>
    public string token { get; set; }
}
