/*
 * Wraps each backend call of the app in one method. Each method builds the request URL, plus
 * either a JSON body for POST or a query string for GET. It then creates an HttpConnect and hands
 * it the caller's callback along with an AnalysisType chosen per endpoint. Every connection is
 * kept in httpConnects while in flight and is removed when it raises ActionOver, which
 * HttpConnectOver handles. The methods return at once, and results reach the caller only through
 * the callback. Each call builds its own connection, so several requests can be open together.
 */
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using UnityEngine.UI;

public class HttpRequset : MonoSingleton<HttpRequset>
{
    /// <summary>
    /// Backing list for httpConnects; created on first read.
    /// </summary>
    private List<HttpConnect> connects;

    /// <summary>
    /// Never returns null: a null backing list, including one set through the setter, is replaced
    /// by a new empty list on the next read.
    /// </summary>
    public List<HttpConnect> httpConnects
    {
        get
        {
            if (connects == null)
            {
                connects = new List<HttpConnect>();
            }
            return connects;
        }
        set { connects = value; }
    }

    /// <summary>
    /// http联机连接结束回掉事件
    /// </summary>
    /// <param name="http">连接对象</param>
    private void HttpConnectOver(HttpConnect http)
    {
        httpConnects.Remove(http);
    }

    /// <summary>
    /// 账号密码登录
    /// </summary>
    /// <param name="account"></param>
    /// <param name="password"></param>
    /// <param name="platform">登录平台,android ,ios</param>
    public void PassworldLogin(string account, string password,string platform, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/login";
        // The body holds account, pwd, platform and a role that is always the fixed string "0";
        // every value is sent as a string.
        JsonData requestData = new JsonData()
        {
            ["account"] = account,
            ["pwd"] = password,
            ["role"] = "0",
            ["platform"]=platform
        };
        string requestJson = requestData.ToJson();
        // Track the connection, then subscribe to its completion before starting it, so the
        // ActionOver raised when the request ends finds HttpConnectOver attached. The same three
        // steps precede every request in this class.
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.Login);
    }

    /// <summary>
    /// 获取验证码
    /// </summary>
    /// <param name="phone"></param>
    /// <param name="option">操作类型。”1“登陆使用的验证码，”2”重置密码使用的验证码，”3”注册使用的验证码 </param>
    /// <param name="callback"></param>
    public void GetVerifyCode(string phone, string option, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/sendValidationCode";
        // option is sent unchanged as a string alongside the phone number.
        JsonData requestData = new JsonData()
        {
            ["phone"] = phone,
            ["option"] = option,
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.GetValidationCode);
    }

    /// <summary>
    /// 验证码验证
    /// </summary>
    /// <param name="phone"></param>
    /// <param name="code"></param>
    /// <param name="callback"></param>
    public void VerifyRegiste(string phone, string code, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/validate";
        JsonData requestData = new JsonData()
        {
            ["phone"] = phone,
            ["code"] = code,
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        // The reply is read with the Login analysis type, the same one PassworldLogin uses.
        connect.PostConnect(_url, requestJson, callback, AnalysisType.Login);
    }

    /// <summary>
    /// 注册
    /// </summary>
    /// <param name="phone"></param>
    /// <param name="pwd"></param>
    /// <param name="nickname"></param>
    /// <param name="callback"></param>
    public void Register(string phone, string pwd,string nickname,string sex, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/registerForC";
        // All four values, including sex, are sent as strings.
        JsonData requestData = new JsonData()
        {
            ["phone"] = phone,
            ["pwd"] = pwd,
            ["nickname"] = nickname,
            ["sex"] = sex,
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.Register);
    }
    
    /// <summary>
    /// 获取用户信息
    /// </summary>
    /// <param name="studentId"></param>
    /// <param name="callback"></param>
    public void GetUserInfo(string studentId, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/getInfo";
        // The id is appended unescaped, so it must already be safe inside a query string.
        _url += "?userId=" + studentId;
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(_url, callback, AnalysisType.UserInfo);
    }

    /// <summary>
    /// 更新个人资料
    /// </summary>
    /// <param name="callback"></param>
    public void UpdateInfo(string userId, string newName, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/updateInfo";
        // Uses the Default analysis type, as the progress and chapter-code calls below do.
        JsonData requestData = new JsonData
        {
            ["userId"] = userId,
            ["nickname"] = newName
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.Default);
    }
    

    /// <summary>
    /// 获取作业列表
    /// </summary>
    /// <param name="callback"></param>
    public void GetHomework(string id,Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/getHomework";
        // String interpolation gives the same ?userId=... form as the concatenation in
        // GetUserInfo.
        _url += $"?userId={id}";
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(_url, callback, AnalysisType.HomeworkList);
    }

    /// <summary>
    /// 获取课程题目
    /// </summary>
    /// <param name="courseId"></param>
    /// <param name="callback"></param>
    public void GetQuestions(string courseId,Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/course/getQuestions";
        _url += $"?courseId={courseId}";
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(_url, callback, AnalysisType.Questions);
    }

    /// <summary>
    /// 提交课后作业
    /// </summary>
    public void SubmitHomework(string studentId, string questionAnswer, string accuracy, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/doHomework";
        // answer is assigned twice. The second indexer assignment replaces the empty JsonData, so
        // the body carries questionAnswer as a plain string, and accuracy is a string as well.
        JsonData requestData = new JsonData()
        {
            ["userId"] = studentId,
            ["answer"] = new JsonData(),
            ["answer"] = questionAnswer,
            ["accuracy"] = accuracy
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.DoHomework);
    }

    /// <summary>
    /// 根据课Id获取课程信息
    /// 学生用
    /// </summary>
    /// <param name="classId"></param>
    /// <param name="userId"></param>
    /// <param name="courseId"></param>
    public void GetCourseInfo(string classId, string userId, string courseId, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/course/getInfoForUser";
        StringBuilder sb = new StringBuilder();
        // Example: classId "7", userId "42" and courseId "3" give the base URL followed by
        // ?classId=7&userId=42&courseId=3; values are inserted unescaped.
        sb.AppendFormat("{0}?classId={1}&userId={2}&courseId={3}", _url, classId, userId, courseId);
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(sb.ToString(), callback, AnalysisType.GetCourseInfo);
    }

    /// <summary>
    /// 获取所有课程信息
    /// </summary>
    /// <param name="callback"></param>
    public void GetAllCourses(string userId, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/course/getAllCourses";
        _url += "?userId=" + userId;
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(_url, callback, AnalysisType.GetAllCourses);
    }

    /// <summary>
    /// 拉取体感互动的实验列表
    /// </summary>
    public void GetAllExperience(string classId,string teacherId,Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/class/getAllExperience";
        StringBuilder sb = new StringBuilder();
        // Example: classId "7" and teacherId "9" append ?classId=7&teacherId=9 to the base URL.
        sb.AppendFormat("{0}?classId={1}&teacherId={2}", _url, classId, teacherId);
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(sb.ToString(), callback, AnalysisType.GetAllExperience);
    }
    
    public void GetNotify(Callback callback)
    {
        // Takes no parameters, so the request carries no user id in its URL.
        string _url = "https://api.codeclass.example/zhima/user/recentNotify";
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(_url, callback, AnalysisType.RecentNotify);
    }

    /// <summary>
    /// 根据章节Id获取章节信息
    /// </summary>
    /// <param name="chapterId"></param>
    public void GetChapterInfo(string chapterId, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/course/getChapterInfo";
        // GET keyed only by chapterId, with its own analysis type.
        _url += "?chapterId=" + chapterId;
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(_url, callback, AnalysisType.GetChapterInfo);
    }

    #region 保存数据

    /// <summary>
    /// 保存新手引导进度
    /// </summary>
    /// <param name="studentId"></param>
    /// <param name="localStoryId"></param>
    /// <param name="status"></param>
    /// <param name="callback"></param>
    public void SaveStoryProgress(string studentId, string localStoryId, string status, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/saveStoryProgress";
        // Progress is sent under studentId rather than userId, unlike the free-building calls
        // below.
        JsonData requestData = new JsonData
        {
            ["studentId"] = studentId,
            ["localStoryId"] = localStoryId,
            ["status"] = status
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.Default);
    }

    /// <summary>
    /// 保存课程进度
    /// </summary>
    /// <param name="studentId"></param>
    /// <param name="localChapterId"></param>
    /// <param name="status"></param>
    /// <param name="callback"></param>
    public void SaveChapterProgress(string studentId, string localChapterId, string status, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/saveChapterProgress";
        // Same shape as SaveStoryProgress, but keyed by localChapterId.
        JsonData requestData = new JsonData
        {
            ["studentId"] = studentId,
            ["localChapterId"] = localChapterId,
            ["status"] = status
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.Default);
    }

    public void SaveChapterCode(string studentId, string localChapterId, string code, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/saveChapterCode";
        // code is sent as one string field next to the two ids.
        JsonData requestData = new JsonData()
        {
            ["studentId"] = studentId,
            ["localChapterId"] = localChapterId,
            ["code"] = code
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.Default);
    }

    public void LoadChapterCode(string studentId, string localChapterId, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/loadChapterCode";
        StringBuilder sb = new StringBuilder();
        // GET counterpart of SaveChapterCode, passing the same two ids as query parameters; the
        // reply uses the Default type.
        sb.AppendFormat("{0}?studentId={1}&localChapterId={2}", _url, studentId, localChapterId);
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(sb.ToString(), callback, AnalysisType.Default);
    }

    /// <summary>
    /// 保存自由模式的积木
    /// </summary>
    /// <param name="code"></param>
    /// <param name="callback"></param>
    public void SaveFreedomCode(string studentId, string slot,string code,string name,Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/saveFreeBuilding";
        // The student id goes under userId here; slot selects which save receives the code and
        // name.
        JsonData requestData = new JsonData()
        {
            ["userId"] =studentId,
            ["slot"] = slot,
            ["code"] = code,
            ["name"]=name
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.SaveFreeBuilding);
    }

    
    /// <summary>
    /// 获取存档的名
    /// </summary>
    /// <param name="studentId"></param>
    /// <param name="callback"></param>
    public void GetFreeModelNames(string studentId,Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/getFreeModelName";
        // Returns the save names for one user, keyed by userId in the query.
        _url += $"?userId={studentId}";
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(_url, callback, AnalysisType.GetFreeModelNames);
    }

    /// <summary>
    /// 读取自由模式积木
    /// </summary>
    /// <param name="studentId">学生id</param>
    /// <param name="slot">存档id</param>
    /// <param name="callback"></param>
    public void LoadFreedom(string studentId,string slot,Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/getFreeBuilding";
        // Example: studentId "42" and slot "1" append ?userId=42&slot=1.
        _url += $"?userId={studentId}&slot={slot}";
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(_url, callback, AnalysisType.GetFreeBuilding);
    }

    /// <summary>
    /// 删除自由模式代码
    /// </summary>
    public void DeleteFreeModelMap(string studentId,string slot,Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/deleteFreeModelMap";
        // Deletion is a POST with a JSON body rather than a query string.
        JsonData requestData = new JsonData()
        {
            ["userId"] = studentId,
            ["slot"] = slot
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.DeleteFreeModelMap);

    }

    /// <summary>
    /// 保存课后作业代码
    /// </summary>
    public void SaveStudentCode(string userId,string classId,string courseId,string code,Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/course/saveCodeForUser";
        // The body carries the user, class and course ids together with the code string.
        JsonData requestData = new JsonData()
        {
            ["userId"] =userId,
            ["classId"] = classId,
            ["courseId"] = courseId,
            ["code"] = code
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.DeleteFreeModelMap);
    }

    #endregion

    public void GetTtsToken(string userId, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/getTtsToken";
        // The token request is a GET keyed by userId.
        _url += $"?userId={userId}";
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.GetConnect(_url, callback, AnalysisType.GetTtsToken);
    }

    /// <summary>
    /// 修改密码
    /// </summary>
    /// <param name="phone"></param>
    /// <param name="newPwd"></param>
    /// <param name="callback"></param>
    public void ResetPwd(string phone, string newPwd, Callback callback)
    {
        string _url = "https://api.codeclass.example/zhima/user/resetPwd";
        // Only the phone and the new password are sent; the body holds no old password.
        JsonData requestData = new JsonData()
        {
            ["phone"] = phone,
            ["newPwd"] = newPwd
        };
        string requestJson = requestData.ToJson();
        HttpConnect connect = new HttpConnect();
        httpConnects.Add(connect);
        connect.ActionOver += HttpConnectOver;
        connect.PostConnect(_url, requestJson, callback, AnalysisType.ResetPwd);
    }
}
