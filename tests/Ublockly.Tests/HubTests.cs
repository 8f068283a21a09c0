/*
 * Drives the player's hub scenes end to end: each test logs in through the PlayerSession base,
 * sends UI command strings with Do, then checks scene names, widget text, visibility and the data
 * held by the ProcessController singleton. The HTTP server and its log come from the base class.
 * One test stops that server and starts a second one on the same port from an edited copy of its
 * data file. Steps that change scenes are followed by explicit waits, and the asserts after them
 * depend on those waits having elapsed.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Ublockly.Tests
{
    /// <summary>
    /// 登录之后: Loading, 主城的通知, 作业, 课程, 个人信息, 退出. Player 的场景表, 用户的命令, 真的 HTTP 到进程内的 ApiServer.
    /// </summary>
    public class HubTests : PlayerSession
    {

        /// <summary>
        /// Setup lives in the PlayerSession base. xUnit builds a new instance for each test, so
        /// that setup runs again for every test.
        /// </summary>
        public HubTests()
        {
        }

        /// <summary>退出到场景 0, 用保存的账号再进主城.</summary>
        void LogInAgain()
        {
            // The waits must cover the scene loads: clicking startButton before the start panel
            // exists, or checking the scene before MajorCity is active, fails the assert.
            Do("click MajorCityPanel/info", "click InfoPanel/logout", "wait 3", "click StartPanel/startButton", "wait 5");
            Assert.Equal("MajorCity", Scene());
        }


        [Fact]
        public void LoadingReachesMajorCityWithTheUserInfo()
        {
            LogIn();
            Assert.Equal("小明", Text("Canvas/MajorCityPanel/name"));
            Assert.True(Shown("Canvas/MajorCityPanel/CourseButton"));
            var info = ProcessController.Instance;
            // xUnit compares arrays element by element, so this also checks that the class ids
            // arrive in order.
            Assert.Equal(new[] { "201", "202" }, Array.ConvertAll(info.userInfo.classesInfo, c => c.classId));
            // These counts are what the server's data holds for the default account, so editing
            // that data changes them.
            Assert.Equal(2, info.recentNotify.notifyInfos.Length);
            Assert.Equal(2, info.homeworkList.homeworkInfos.Length);
            Assert.Equal(2, info.allExperiences.Count);
            Assert.Equal("24.stand-in-tts-token.2592000", info.TtsTokenMsg.token);
        }

        [Fact]
        public void UserWithoutClassesReachesMajorCityWithoutCourses()
        {
            LogIn("13800000002", "qwe456");
            Assert.False(Shown("Canvas/MajorCityPanel/CourseButton"));
            Do("click MajorCityPanel/homework");
            // This account has no classes, so no homework row is cloned under
            // HomeworkSinglePanelParent and its child count stays 0.
            Assert.Equal(0, GameObject.Find("Canvas/HomeWorkPanel/HomeworkSinglePanelParent").transform.childCount);
        }

        [Fact]
        public void NoticesAreListedAndOneOpened()
        {
            LogIn();
            Do("click MajorCityPanel/notice");
            Assert.Equal("国庆放假通知", Text("ButtonParent/NoticeSingleButton(Clone)/Text"));
            // Opening the notice panel already shows the first notice's body, before any row is
            // clicked.
            Assert.Equal("10月1日至7日放假, 8日正常上课.", Text("Canvas/NoticePanel/NoticeText"));

            // [2] picks the second cloned row with that name; clicking it replaces both the body
            // text and the time text.
            Do("click ButtonParent/NoticeSingleButton(Clone)[2]");
            Assert.Equal("本月底举行积木编程比赛, 请到班主任处报名.", Text("Canvas/NoticePanel/NoticeText"));
            Assert.Equal("2018-10-09 09:30:00", Text("Canvas/NoticePanel/NoticeTimeText"));
        }

        [Fact]
        public void HomeworkIsAnsweredAndItsResultKept()
        {
            LogIn();
            Do("click MajorCityPanel/homework");
            Assert.Equal("认识积木", Text("HomeworkSinglePanel(Clone)/courseNameText"));
            // An empty accuracy text marks homework that has not been submitted yet.
            Assert.Equal("", Text("HomeworkSinglePanel(Clone)/accuracyText"));

            // 单选 A (对), 多选点 C, A, 再点 C 取消只剩 A (错, 应为 AC), 判断选 "对" (对): 三题对两题
            Do("click HomeworkSinglePanel(Clone)/answer", "wait 1");
            // (1/3) is the position within the first homework's three questions.
            Assert.Equal("(1/3)", Text("Canvas/AnswerPanel/ProgressText"));
            Do("click ChoosePanel/A", "click AnswerPanel/NextQuestionButton");
            Do("click ChoosePanel/C", "click ChoosePanel/A", "click ChoosePanel/C");
            // Selection state is read from the sprite name: A, toggled on once, shows choose; C,
            // clicked twice, is back to unchoose.
            Assert.Equal("choose", Commands.Find("ChoosePanel/A").GetComponent<Image>().sprite.name);
            Assert.Equal("unchoose", Commands.Find("ChoosePanel/C").GetComponent<Image>().sprite.name);
            Do("click AnswerPanel/NextQuestionButton");
            Assert.True(Shown("Canvas/AnswerPanel/JudgePanel"));
            // On the last question the submit button stays hidden until a judge answer is picked.
            Assert.False(Shown("Canvas/AnswerPanel/SubmitButton"));
            Do("click JudgePanel/right", "click AnswerPanel/SubmitButton", "wait 1");
            Assert.True(Shown("Canvas/MajorCityPanel"));

            // 第二份作业只有它自己的两道题
            Do("click MajorCityPanel/homework", "click HomeworkSinglePanel(Clone)[2]/answer", "wait 1");
            // The second homework shows its own count of two questions, not the first homework's
            // three.
            Assert.Equal("(1/2)", Text("Canvas/AnswerPanel/ProgressText"));
            Assert.Equal("角色只能往前走, 不能转向.", Text("Canvas/AnswerPanel/QuestionText"));
            Do("click AnswerPanel/exit");

            // 交上去的正确率在下次进入时列在作业上
            LogInAgain();
            Do("click MajorCityPanel/homework");
            // Two of three correct is 66.67 percent. It is listed as 66, so the value is cut
            // rather than rounded to 67.
            Assert.Equal("66", Text("HomeworkSinglePanel(Clone)/accuracyText"));
        }

        [Fact]
        public void CoursesAreShownByClassAndTheChosenOneTakesItsCodeToCodeZhiMA()
        {
            LogIn();
            Do("click MajorCityPanel/CourseButton", "wait 0.3");
            Assert.Equal("阳光实验小学", Text("Canvas/CoursePanel/SchoolNameText"));
            // The 0.3 s wait lets the panel reach local position zero before it is checked.
            Assert.Equal(Vector3.zero, GameObject.Find("Canvas/CoursePanel").transform.localPosition);
            // 第一个班: 状态 0 的课不列出
            Assert.Equal(2, GameObject.Find("Canvas/CoursePanel/CourseButtonParent").transform.childCount);
            Assert.Equal("让角色动起来", Text("CourseButtonParent/CourseButton(Clone)[2]/Text"));

            // 第一门课已被移出班级: 进不去 (-1), 提示收起, 还能换班选课
            server.Stop();
            var data = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(ApiServer.Server.DataFile));
            data["classes"][0]["courses"].AsArray().RemoveAt(0);
            // The edited data goes to a temp file, so the shared data file stays unchanged for
            // other tests.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, data.ToJsonString());
            var changed = new ApiServer.Server(file) { Log = TextWriter.Synchronized(serverLog) };
            // The new server reuses the port from UBLOCKLY_API, so the player keeps sending
            // requests to the same address.
            changed.Start(new Uri(Environment.GetEnvironmentVariable("UBLOCKLY_API")).Port);
            Do("click CourseButtonParent/CourseButton(Clone)", "wait 1");
            // A refused course keeps the player in MajorCity with the loading message hidden,
            // which leaves the panel usable.
            Assert.Equal("MajorCity", Scene());
            Assert.False(Shown("Canvas/CoursePanel/LoadingMsg"));

            Do("click ClassButtonParent/ClassButton(Clone)[2]", "wait 0.1");
            // The second class lists a single course.
            Assert.Equal(1, GameObject.Find("Canvas/CoursePanel/CourseButtonParent").transform.childCount);
            Assert.Equal("搭建小城市", Text("CourseButtonParent/CourseButton(Clone)/Text"));

            Do("click CourseButtonParent/CourseButton(Clone)", "wait 1");
            // FreeLoading comes between the hub and the editor; three more seconds reach
            // CodeZhiMA.
            Assert.Equal("FreeLoading", Scene());
            Do("wait 3");
            Assert.Equal("CodeZhiMA", Scene());
            Assert.Equal("504", ProcessController.Instance.CourseId);
            // The server log records the request with the chosen class, user and course ids.
            Assert.Contains("getInfoForUser?classId=202&userId=10001&courseId=504 -> 0", serverLog.ToString());
            // 编辑器 (课堂模式) 读进课程的地图
            Do("wait 0.6");
            // The extra wait lets the editor load the course map before its character object is
            // looked up.
            Assert.NotNull(Commands.Find("Charactor/小明/XiaoMing"));
            changed.Stop();
            File.Delete(file);
        }

        [Fact]
        public void ProfileIsShownAndANewNicknameSaved()
        {
            LogIn();
            Do("click MajorCityPanel/info");
            Assert.Equal("王小明", Text("Canvas/InfoPanel/writeName"));
            Assert.Equal("小明", Text("Canvas/InfoPanel/nickname"));
            Assert.Equal("男", Text("Canvas/InfoPanel/sex"));
            Assert.Equal("13800000001", Text("Canvas/InfoPanel/phoneNumber"));
            Assert.Equal("阳光实验小学", Text("Canvas/InfoPanel/school"));
            Assert.Equal("三年级(1)班", Text("Canvas/InfoPanel/className"));

            // The amend flow types a new nickname; the real name field is expected to stay as it
            // was.
            Do("click InfoPanel/amend", "type InfoSettingPanel/name 大明", "click InfoSettingPanel/save", "wait 1");
            Assert.True(Shown("Canvas/InfoPanel"));
            Assert.Equal("大明", Text("Canvas/InfoPanel/nickname"));
            Assert.Equal("王小明", Text("Canvas/InfoPanel/writeName"));
            // The hub's name label updates in the same pass, without a reload.
            Assert.Equal("大明", Text("Canvas/MajorCityPanel/name"));

            Do("click InfoPanel/exit");
            // Logging in again reloads the user data, so the nickname must have been saved on the
            // server and not only in the UI.
            LogInAgain();
            Assert.Equal("大明", Text("Canvas/MajorCityPanel/name"));
        }

        [Fact]
        public void LogoutGoesBackToSceneZero()
        {
            LogIn();
            Do("click MajorCityPanel/info", "click InfoPanel/logout", "wait 0.1");
            // Logout first lands on build index 0; the Login scene and its start panel are checked
            // only after two more seconds.
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Do("wait 2");
            Assert.Equal("Login", Scene());
            Assert.True(Shown("Canvas/StartPanel"));
        }
    }
}
