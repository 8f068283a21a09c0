/*
 * A persistent singleton that loads a user's data through the HttpRequset singleton and keeps the
 * results in public fields. HttpRequsts sends five requests at once, and each answer lands in its
 * own callback, which stores the cast result and, for most requests, retries on failure.
 * HttpRequestProcess counts the finished loads. SetUseId and SetInfo must run first, because the
 * requests read UserId and userInfo.
 */
using System.Collections.Generic;
using UnityEngine;
public class ProcessController : MonoSingleton<ProcessController>
{
public string UserId { get; private set; }
public delegate void GetGetFreeNameCallBack(int state);
[HideInInspector]
public float HttpRequestProcess;
public RecentNotify recentNotify;
public UserInfo userInfo { get; private set; }

  public HomeworkList homeworkList;
    public FreeModelNames freeModelNames;
    public AllExperience allExperience;
    public List<AllExperience> allExperiences;
     private bool isStudentCode = false;
    /// <summary>
    /// A read-once flag: a get that finds it true returns true and clears it, so the next read
    /// returns false until it is set again.
    /// </summary>
    public bool IsStudentCode
    {
        get
        {
            if (isStudentCode)
            {
                isStudentCode = false;
                return true;
            }
            else
                return false;
        }
        set { isStudentCode = value; }
    }
    public string StudentCode { get; set; }
    public string CourseId { get; set; }

    //token
    TtsToken ttsTokenMsg { get; set; }
    public TtsToken TtsTokenMsg
    {
        get
        {
            return ttsTokenMsg;
        }
    }

protected override void Awake()
  {
    DontDestroyOnLoad(gameObject);
    gameObject.name = "ProcessController";
  }

  public void SetUseId(string id)
  {
    UserId = id;
  }

  public void SetInfo(UserInfo info)
  {
    userInfo = info;
  }

  public void HttpRequsts()
  {
    // The requests finish in any order, so the counter is reset first to keep progress from an
    // earlier run out of the count.
    HttpRequestProcess = 0.0f;
    GetNotify();
    GetHomeworkList(UserId);
    GetFreeModelNames();
    GetAllExperience();
    GetTtsToken();
  }

  private void GetNotify()
  {
    MonoSingleton<HttpRequset>.Instance.GetNotify(new Callback(NotifyCallBack));
  }

  void NotifyCallBack(ResultBase msg)
  {
    recentNotify = msg as RecentNotify;
    if (recentNotify != null)
    {
        // Status 0 counts as success. Status -1, or a result of another type, retries at once with
        // no delay or limit. Any other status is neither counted nor retried.
        if (recentNotify.status == 0)
        {
            Debug.Log("获取通知成功");
            HttpRequestProcess += 1.0f;
        }
        else if (recentNotify.status == -1)
        {
            GetNotify();
            Debug.Log("获取通知失败");
        }
    }
    else
    {
        GetNotify();
        Debug.Log("获取通知失败");
    }
}

 //获取所有课程信息
 public void GetAllExperience()
 {
     // A user with no classes has nothing to fetch, so this load counts as done at once.
     if (userInfo.classesInfo.Length == 0)
     {
         HttpRequestProcess += 1.0f;
         return;
     }
     // Classes are fetched one at a time, and the callback uses the list's count as the index of
     // the next class. With three classes, requests go to indexes 0, 1 and 2, and the counter
     // rises once the count reaches 3.
     allExperiences = new List<AllExperience>();
     MonoSingleton<HttpRequset>.Instance.GetAllExperience(userInfo.classesInfo[0].classId, userInfo.classesInfo[0].teacherId, new Callback(GetAllExperienceCallBack));
 } 

  private void GetAllExperienceCallBack(ResultBase msg)
  {
      allExperience = msg as AllExperience;
      if (allExperience != null)
      {
          if (allExperience.status == 0)
          {
              allExperiences.Add(allExperience);
              if (allExperiences.Count < userInfo.classesInfo.Length)
              {
                  MonoSingleton<HttpRequset>.Instance.GetAllExperience(userInfo.classesInfo[allExperiences.Count].classId, userInfo.classesInfo[allExperiences.Count].teacherId, new Callback(GetAllExperienceCallBack));
              }
              else
              {
                  HttpRequestProcess += 1.0f;
                  Debug.Log("获取所有课程状态成功");
              }
          }
          else if (allExperience.status == -1)
          {
              // A failure restarts from the first class, because GetAllExperience replaces the
              // list and drops the results gathered so far.
              GetAllExperience();
              Debug.Log("获取所有课程状态失败");
          }

      }
      else
      {
          GetAllExperience();
          Debug.Log("获取所有课程状态失败");
      }
  }


     // 成功返回所有作业列表
    void GetHomeworkList(string id)
    {
        MonoSingleton<HttpRequset>.Instance.GetHomework(id, new Callback(HomewirkListCallBack));

    }
  void HomewirkListCallBack(ResultBase msg)
  {
    homeworkList = msg as HomeworkList;
    // Homework results are only logged: a failure is not retried, and no outcome touches
    // HttpRequestProcess.
    if (homeworkList != null)
    {
        if (homeworkList.status == 0)
        {
            Debug.Log("获取作业列表成功");
        }
        else if (homeworkList.status == -1)
        {
            Debug.Log("获取作业列表失败");
        }
    }
    else
    {
        Debug.Log("获取作业列表失败");
    }
}

  /// <summary>
  /// 获取地形的存储文件名
  /// </summary>
  public void GetFreeModelNames()
  {
    MonoSingleton<HttpRequset>.Instance.GetFreeModelNames(UserId, new Callback(GetFreeModelNamesCallBack));
  }

public event GetGetFreeNameCallBack GetFreeNameAction;

public void GetFreeModelNames(GetGetFreeNameCallBack callBack)
{
    MonoSingleton<HttpRequset>.Instance.GetFreeModelNames(UserId, new Callback(GetFreeModelNamesCallBack));
    // The callback is attached after the request is sent and serves only the next answer, because
    // the handler clears the event after invoking it.
    GetFreeNameAction += callBack;
}

  private void GetFreeModelNamesCallBack(ResultBase msg)
  {
      freeModelNames = msg as FreeModelNames;
      if (freeModelNames != null)
      {
          if (freeModelNames.status == 0)
          {
              if (GetFreeNameAction != null)
              {
                  GetFreeNameAction(0);
              }
              GetFreeNameAction = null;
              HttpRequestProcess += 1.0f;
              Debug.Log("获存储地形信息成功");
          }
          else if (freeModelNames.status == -1)
          {
              if (GetFreeNameAction != null)
              {
                  GetFreeNameAction(-1);
              }

              // Subscribers receive -1 and are dropped before the retry. The retry goes through
              // the parameterless overload, so they are not told if a later attempt succeeds.
              GetFreeNameAction = null;
              GetFreeModelNames();
              Debug.Log("没有获取到存储地形信息");
          }
      }
      else
      {
          if (GetFreeNameAction != null)
          {
              GetFreeNameAction(-1);
          }
          GetFreeNameAction = null;
          GetFreeModelNames();
          Debug.Log("没有获取到存储地形信息");
      }
  }


  /// <summary>
  /// 存储自由模式代码
  /// </summary>
  public void SaveFreedomCode(string slot, string name, string msg, Callback callback)
  {
    MonoSingleton<HttpRequset>.Instance.SaveFreedomCode(UserId, slot, msg, name, callback);
  }

  /// <summary>
  /// 保存学生实验
  /// </summary>
  /// <param name="msg"></param>
  /// <param name="callback"></param>
  public void SaveStudentCode(string msg, Callback callback)
  {
    // 存到这门课所在的班 (allExperiences 与 classesInfo 同序); throws if the user has no classes.
    int classIndex = Mathf.Max(0, allExperiences.FindIndex(e => System.Array.Exists(e.courseInfo, c => c.courseId == CourseId)));
    // If no experience list contains CourseId, FindIndex returns -1 and Mathf.Max turns it into 0,
    // so the code is saved under the first class.
    MonoSingleton<HttpRequset>.Instance.SaveStudentCode(UserId, userInfo.classesInfo[classIndex].classId, CourseId, msg, callback);
  }
  /// <summary>
  /// 读取自由模式代码
  /// </summary>
  public void LoadFreedomCode(string slot, Callback callback)
  {
    MonoSingleton<HttpRequset>.Instance.LoadFreedom(UserId, slot, callback);
  }

    //获取百度语音Token
    public void GetTtsToken()
    {
        MonoSingleton<HttpRequset>.Instance.GetTtsToken(UserId, new Callback(GetTtsTokenCallBack));
    }

    public void GetTtsTokenCallBack(ResultBase msg)
    {
        ttsTokenMsg = msg as TtsToken;
        if (ttsTokenMsg != null)
        {
            if (ttsTokenMsg.status == 0)
            {
                HttpRequestProcess += 1.0f;
                Debug.Log("获取百度语音token成功");
            }
            else if (ttsTokenMsg.status == -1)
            {
                GetTtsToken();
                Debug.Log("获取百度语音token失败");
            }
        }
        else
        {
            GetTtsToken();
            Debug.Log("没有获取到百度语音token");
        }
    }

}
