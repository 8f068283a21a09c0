// The program's start: the MajorCity scene of the host's table, the hub (MajorCityUIManager, UserSystem and their panels under a Canvas, the list-item templates, the camera and the free-mode object in front of it), fields wired as the code reads them.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.LoginScene;

namespace Player
{
    /// <summary>
    /// 主城: Canvas 上是 MajorCityUIManager (面板栈, Start 推入 MajorCityPanel) 和 UserSystem (个人信息的面板栈);
    /// 各面板是 Canvas 的子物体, 开始都隐藏. 列表项 (作业, 通知, 班级, 课程) 的模板放在隐藏的 Templates 下,
    /// 代码 Instantiate 它们; 模板上 Inspector 连的按钮用 AddPersistentListener, 复制出来的按钮调的是副本自己的方法.
    /// </summary>
    public static class MajorCityScene
    {
        public static void Build()
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            var ui = canvas.AddComponent<MajorCityUIManager>();
            var user = canvas.AddComponent<UserSystem>();
            var t = canvas.transform;
            var templates = new GameObject("Templates");
            templates.SetActive(false);

            // 主城面板: 昵称, 个人信息, 作业, 通知, 课程 (没有班级时隐藏)
            var major = Panel(t, "MajorCityPanel").AddComponent<MajorCityPanel>();
            Set(user, "name", Field(major.transform, "name"));
            Button(major.transform, "info", user.ShowUserInfo);
            Button(major.transform, "homework", major.OpenHomework);
            Button(major.transform, "notice", major.OpenNotice);
            Set(major, "CourseButton", Button(major.transform, "CourseButton", major.OpenCourse).gameObject);
            Set(ui, "MajorCityPanel", major.transform);

            // 作业列表: 每项一个 HomeworkSinglePanel, 点 answer 进入答题
            var homework = Panel(t, "HomeWorkPanel").AddComponent<HomeworkPanel>();
            homework.HomeworkSinglePanelParent = Child(homework.transform, "HomeworkSinglePanelParent");
            Button(homework.transform, "exit", homework.Exit);
            Set(ui, "HomeWorkPanel", homework.transform);

            // 答题: 题号, 题干, 四个选项或对错两个按钮, 上一题/下一题/提交
            var answer = Panel(t, "AnswerPanel").AddComponent<AnswerHomeworkPanel>();
            var at = answer.transform;
            answer.ChooseImage = new Sprite { name = "choose" };
            answer.UnChooseImage = new Sprite { name = "unchoose" };
            answer.ProgressText = Field(at, "ProgressText");
            answer.QuestionText = Field(at, "QuestionText");
            answer.ChoosePanel = Child(at, "ChoosePanel");
            answer.OptionObjs = new System.Collections.Generic.List<GameObject>();
            answer.OptionText = new System.Collections.Generic.List<Text>();
            foreach (var option in new[] { "A", "B", "C", "D" })
            {
                var b = Button(answer.ChoosePanel.transform, option, () => answer.ChooseAnswerDown(option));   // Inspector 连线 (参数 "A".."D")
                b.gameObject.AddComponent<Image>();
                answer.OptionObjs.Add(b.gameObject);
                answer.OptionText.Add(Label(b.transform, ""));
            }
            answer.JudgePanel = Child(at, "JudgePanel");
            Label(Button(answer.JudgePanel.transform, "right", () => answer.ChooseAnswerDown("A")).transform, "对");   // 对错题的选项 A 对, B 错
            Label(Button(answer.JudgePanel.transform, "wrong", () => answer.ChooseAnswerDown("B")).transform, "错");
            answer.LastQuestionButton = Button(at, "LastQuestionButton", answer.LastQuestion).gameObject;
            answer.LastQuestonUnChooseButton = Child(at, "LastQuestonUnChooseButton");
            answer.NextQuestionButton = Button(at, "NextQuestionButton", answer.NextQuestion).gameObject;
            answer.NextQuestionUnChooseButton = Child(at, "NextQuestionUnChooseButton");
            answer.SubmitButton = Button(at, "SubmitButton", answer.Submit).gameObject;
            answer.CancelButton = Button(at, "CancelButton", answer.Exit).gameObject;
            Button(at, "exit", answer.Exit);
            Set(ui, "AnswerPanel", at);

            // 作业列表项模板
            var single = new GameObject("HomeworkSinglePanel", typeof(RectTransform)).AddComponent<HomeworkSinglePanel>();
            single.transform.SetParent(templates.transform, false);
            single.courseNameText = Field(single.transform, "courseNameText");
            single.teacherNameText = Field(single.transform, "teacherNameText");
            single.timeText = Field(single.transform, "timeText");
            single.accuracyText = Field(single.transform, "accuracyText");
            single.answerHomeworkPamel = answer.gameObject;
            TemplateButton(single.transform, "answer", single, "EntryQuestion");
            homework.HomeworkSinglePanel = single.gameObject;

            // 通知: 左边标题列表 (第一条默认选中), 右边正文和时间
            var notice = Panel(t, "NoticePanel").AddComponent<NoticePanel>();
            notice.ButtonParent = Child(notice.transform, "ButtonParent");
            notice.NoticeText = Field(notice.transform, "NoticeText");
            notice.NoticeTimeText = Field(notice.transform, "NoticeTimeText");
            Button(notice.transform, "exit", notice.Exit);
            Set(ui, "NoticePanel", notice.transform);

            var noticeButton = new GameObject("NoticeSingleButton", typeof(RectTransform)).AddComponent<NoticeSingleButtonPanel>();
            noticeButton.transform.SetParent(templates.transform, false);
            noticeButton.image = noticeButton.gameObject.AddComponent<Image>();
            noticeButton.ChooseImage = answer.ChooseImage;
            noticeButton.UnChooseImage = answer.UnChooseImage;
            noticeButton.TitleText = Label(noticeButton.transform, "");
            TemplateButton(noticeButton.transform, null, noticeButton, "OnClick");
            notice.NoticeSingleButton = noticeButton.gameObject;

            // 课程: 学校名, 班级按钮 (代码连线), 所选班级的课程按钮 (代码连线), 进入课程时的提示
            var course = Panel(t, "CoursePanel").AddComponent<CoursePanel>();
            Child(course.transform, "ClassButtonParent");
            Child(course.transform, "CourseButtonParent");
            var loadingMsg = Label(course.transform, "正在进入课程...");
            loadingMsg.name = "LoadingMsg";
            loadingMsg.gameObject.SetActive(false);
            Set(course, "LoadingMsg", loadingMsg.gameObject);
            Set(course, "ClassButton", ListButton(templates.transform, "ClassButton"));
            Set(course, "CourseButton", ListButton(templates.transform, "CourseButton"));
            Button(course.transform, "exit", course.Exit);
            Set(ui, "CoursePanel", course.transform);

            // 选关 (面板栈里没有登记, 代码里没有打开它的地方)
            var level = Panel(t, "LevelChoosePanel").AddComponent<LevelChoosePanel>();
            Button(level.transform, "random", level.RandomExplore);
            Button(level.transform, "begin", level.BeginExploer);
            Button(level.transform, "last", level.LastChapter);
            Button(level.transform, "next", level.NextChapter);
            Button(level.transform, "close", level.Close);
            Set(ui, "LevelChoosePanel", level.transform);

            // 个人信息: 有班级的学生用带学校和班级的那一版
            var info = Panel(t, "InfoPanel").AddComponent<InfoPanel_School>();
            Button(info.transform, "amend", info.Amend);
            Button(info.transform, "logout", info.Logout);
            Button(info.transform, "exit", info.Exit);
            Set(user, "infoPanel", info.gameObject);
            Set(user, "InfoPanel_School", info.gameObject);
            Set(ui, "InfoPanel", info.transform);

            // 修改昵称 (至少 1 个字) 和性别
            var setting = Panel(t, "InfoSettingPanel").AddComponent<InfoSettingPanel>();
            Set(setting, "name", Input(setting.transform, "name", 1, "请输入昵称"));
            Set(setting, "info", info);
            Button(setting.transform, "save", setting.Save);
            Button(setting.transform, "cancel", setting.Cancel);
            Set(user, "infoSettingPanel", setting.gameObject);
            Set(ui, "InfoSettingPanel", setting.transform);

            // 城里的自由模式入口 (点它进入 FreeLoading): 主相机正前方的一个物体; 事件系统, 统计
            var cityCamera = new GameObject("Main Camera");
            cityCamera.tag = "MainCamera";
            cityCamera.AddComponent<Camera>();
            cityCamera.transform.position = new Vector3(0, 0, -10);
            var freeModel = new GameObject("FreeModel");
            freeModel.AddComponent<FreeModel>();
            freeModel.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("TalkingStatistics").AddComponent<TalkingStatistics>();
        }

        /// <summary>以字段命名的文字.</summary>
        static Text Field(Transform parent, string name)
        {
            return Child(parent, name).AddComponent<Text>();
        }

        /// <summary>班级和课程按钮的模板: 图片, 按钮, 文字 (点击由 CoursePanel 在代码里连).</summary>
        static GameObject ListButton(Transform templates, string name)
        {
            var go = Child(templates, name);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            Label(go.transform, "");
            return go;
        }
    }
}
