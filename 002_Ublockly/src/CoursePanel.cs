/*
 * Lists the user's classes and, for the selected class, its courses; choosing a course requests
 * its info and loads the "FreeLoading" scene on success. Awake builds both lists with the first
 * class selected. A class button rebuilds the course list through ChooseClass, and a course button
 * runs ChooseCourse → GetCourseInfo → GetAllExperienceCallBack. These steps share the
 * enterCourseWorld flag and lastChoose, the index of the highlighted class button. The panel
 * slides sideways: tweens change myValue, and Update copies it into the local position every
 * frame.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CoursePanel : MonoBehaviour
{
    [SerializeField]
    Text SchoolNameText;
    [SerializeField]
    GameObject ClassButton;
    [SerializeField]
    GameObject ClassButtonParent;
    [SerializeField]
    GameObject CourseButton;
    [SerializeField]
    GameObject CourseButtonParent;
    [SerializeField]
    GameObject LoadingMsg;

    bool enterCourseWorld = false;
    /// <summary>
    /// Index of the highlighted class button under ClassButtonParent; 0 matches the first class,
    /// which InitializeClassPanel leaves ungreyed.
    /// </summary>
    int lastChoose = 0;
    private RectTransform recttran;
    /// <summary>
    /// Starts at x=1920, so the first OnEnable slides the panel in from the right. After Exit it
    /// holds x=2300, so a later slide-in on this same instance starts from there.
    /// </summary>
    private Vector3 myValue = new Vector3(1920.0f, 0.0f, 0.0f);
    private void Awake()
    {
        recttran = gameObject.GetComponent<RectTransform>();
        Initialize();
    }
    /// <summary>
    /// 查看课程的时候
    /// 出现新UI方法
    /// 
    /// </summary>
    private void OnEnable()
    {
        DOTween.To(() => myValue, x => myValue = x, new Vector3(0.0f, 0.0f, 0.0f), 0.2f);
    }
    void Update()
    {
        // The tweens only write myValue; without this per-frame copy the panel would not move.
        recttran.localPosition = myValue;
    }
    public void Initialize()
    {
        // Reads the first class without a check, so userInfo.classesInfo needs at least one entry;
        // MajorCityPanel hides its course button when that array is empty.
        SchoolNameText.text = ProcessController.Instance.userInfo.classesInfo[0].schoolName;
        // Each coroutine runs its whole loop before its single yield, so the buttons exist by the
        // time StartCoroutine returns.
        StartCoroutine(InitializeClassPanel());
        StartCoroutine(InitializeCoursePanel(0));
    }
    IEnumerator InitializeClassPanel()
    {

        for (int i = 0; i < ProcessController.Instance.userInfo.classesInfo.Length; ++i)
        {
            var o = Instantiate(ClassButton, ClassButtonParent.transform);
            o.GetComponentInChildren<Text>().text = ProcessController.Instance.userInfo.classesInfo[i].className;
            // Copies i so each listener keeps its own index; a lambda capturing the for-loop
            // variable would see its final value.
            int sort = i;
            o.GetComponent<Button>().onClick.AddListener(() =>
            {
                ChooseClass(sort, o.transform);
            });

            // Every class but the first starts greyed (180/255 per channel), matching lastChoose =
            // 0.
            if (i != 0)
                o.GetComponent<Image>().color = new Color(180.0f / 255.0f, 180.0f / 255.0f, 180.0f / 255.0f, 255.0f / 255.0f);
        }
        yield return 0;
    }
    /// <summary>
    /// courseId here is the class index passed by the button listener, and it also indexes
    /// allExperiences.
    /// </summary>
    public void ChooseClass(int courseId, Transform obj)
    {
        if (enterCourseWorld)
            return;

        // Destroy takes effect at the end of the frame, so childCount stays fixed through this
        // loop, and the course buttons added below in the same frame are not removed.
        for (int i = 0; i < CourseButtonParent.transform.childCount; ++i)
        {
            Destroy(CourseButtonParent.transform.GetChild(i).gameObject);
        }

        // Greys the previous button and whitens the clicked one. E.g. going from class 0 to class
        // 2 greys child 0, sets lastChoose to 2 and whitens child 2.
        ClassButtonParent.transform.GetChild(lastChoose).gameObject.GetComponent<Image>().color = new Color(180.0f / 255.0f, 180.0f / 255.0f, 180.0f / 255.0f, 255.0f / 255.0f);
        lastChoose = courseId;
        obj.GetComponent<Image>().color = Color.white;
        StartCoroutine(InitializeCoursePanel(courseId));
    }
    IEnumerator InitializeCoursePanel(int classSort)
    {
        // allExperiences is indexed in step with classesInfo: class button i shows the courses in
        // allExperiences[i].
        for (int i = 0; i < ProcessController.Instance.allExperiences[classSort].courseInfo.Length; ++i)
        {
            string status = ProcessController.Instance.allExperiences[classSort].courseInfo[i].status;
            // Only status "1" or "2" gets a button; courses with any other status are left out.
            if (status == "1" || status == "2")
            {
                var o = Instantiate(CourseButton, CourseButtonParent.transform);
                o.GetComponentInChildren<Text>().text = ProcessController.Instance.allExperiences[classSort].courseInfo[i].courseName;
                // Copied per iteration so each listener sends its own course id.
                string courseId = ProcessController.Instance.allExperiences[classSort].courseInfo[i].courseId;
                o.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ChooseCourse(courseId);
                });
            }
        }
        yield return 0;
    }

    /// <summary>
    /// The enterCourseWorld flag blocks repeat clicks and class switching once a course is chosen.
    /// A failed course info request clears it again.
    /// </summary>
    public void ChooseCourse(string courseId)
    {
        if (enterCourseWorld)
            return;

        enterCourseWorld = true;
        ProcessController.Instance.CourseId = courseId;

        GetCourseInfo(courseId);
    }

    /// <summary>
    /// 进入选择课程后的课程信息
    /// </summary>
    /// <param name="courseId">选择的课程</param>
    void GetCourseInfo(string courseId)
    {
        // Stays visible until the callback reports failure; on success the scene is replaced.
        LoadingMsg.SetActive(true);
        // 所选班级 (lastChoose) 的 classId
        HttpRequset.Instance.GetCourseInfo(ProcessController.Instance.userInfo.classesInfo[lastChoose].classId, ProcessController.Instance.UserId, courseId, GetAllExperienceCallBack);
    }
    private void GetAllExperienceCallBack(ResultBase msg)
    {

        // A reply that is not a StudentCourseInfo becomes null here and is handled as a failure
        // below.
        StudentCourseInfo message = msg as StudentCourseInfo;
        if (message != null)
        {
            // Status 0 is success and -1 is failure; on failure the flag is cleared so another
            // course can be chosen.
            if (message.status == 0)
            {
                ProcessController.Instance.IsStudentCode = true;
                ProcessController.Instance.StudentCode = message.code;
                SceneManager.LoadScene("FreeLoading");

                Debug.Log(message.code);
                Debug.Log("获取所有课程状态成功");
            }
            else if (message.status == -1)
            {
                Debug.Log("获取所有课程状态失败");
                enterCourseWorld = false;
                LoadingMsg.SetActive(false);
            }
        }
        else
        {
            Debug.Log("获取所有课程状态失败");
            enterCourseWorld = false;
            LoadingMsg.SetActive(false);
        }
    }

    public void Exit()
    {
        // Slides out to x=2300, past the 1920 start. Reset runs at 0.3 s, just after the 0.2 s
        // tween ends, so the panel is popped only once it is off screen.
        DOTween.To(() => myValue, x => myValue = x, new Vector3(2300.0f, 0.0f, 0.0f), 0.2f);
        Invoke("Reset", 0.3f);

        ProcessController.Instance.GetAllExperience();
    }
    void Reset()
    {
        MajorCityUIManager.Instance.PopPanel();
    }
}
