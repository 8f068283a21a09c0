/*
 * Runs a homework quiz screen. Initialize asks the server for a course's questions, and the
 * callback turns each returned entry into a HomeworkQuestion, resets the per-question answer and
 * completion arrays, then draws the first question. Clicks on options go through ChooseAnswerDown,
 * which stores answers as option letters in playerAnswers and sets answersOver, and
 * UpdateBottomButtons reads those flags to enable Next or Submit. LastQuestion and NextQuestion
 * step currentQuestionNum by one and redraw. Submit compares each stored answer with the
 * question's rightAnswer, uploads the answers with a percentage score and returns to the main city
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class AnswerHomeworkPanel : MonoBehaviour {

    /// <summary>
    /// Sprite shown on an option while its letter is part of the current answer; UnChooseImage is
    /// shown otherwise.
    /// </summary>
    public Sprite ChooseImage;

    public Sprite UnChooseImage;

    public Text ProgressText;

    public Text QuestionText;

    public GameObject ChoosePanel;

    /// <summary>
    /// Option buttons, indexed in step with OptionText; index i stands for the letter
    /// Convert.ToChar(65 + i), so A is index 0, B is index 1 and so on.
    /// </summary>
    public List<GameObject> OptionObjs;

    public List<Text> OptionText;

    public GameObject JudgePanel;

    public GameObject LastQuestionButton;

    public GameObject NextQuestionButton;

    /// <summary>
    /// Greyed version of LastQuestionButton, shown on the first question where going back is not
    /// possible.
    /// </summary>
    public GameObject LastQuestonUnChooseButton;

    /// <summary>
    /// Greyed version of Next, shown while the current question is unanswered or when there is no
    /// later question.
    /// </summary>
    public GameObject NextQuestionUnChooseButton;

    public GameObject SubmitButton;

    public GameObject CancelButton;

    private List<HomeworkQuestion> homeworkQuestions = new List<HomeworkQuestion>();

    /// <summary>
    /// Question count taken from homeworkQuestions.Count; currentQuestionNum is the zero-based
    /// index shared by homeworkQuestions, playerAnswers and answersOver.
    /// </summary>
    private int questionNum;

    private int currentQuestionNum;

    private QuestionType curretQuestionType;

    /// <summary>
    /// One flag per question, true once that question has an answer; UpdateBottomButtons uses it to
    /// decide whether Next and Submit appear.
    /// </summary>
    private bool[] answersOver;

    /// <summary>
    /// Per-question answer as option letters: a single letter for single choice, a sorted letter
    /// string such as "AC" for multiple choice, or the value passed by a judgment button; null
    /// until the question is answered.
    /// </summary>
    private string[] playerAnswers;

    private string CourseID;

    /// <summary>
    /// Server response kept from the most recent InitializeQuestions call.
    /// </summary>
    private Questions questionsInfo;

    public void Initialize(string couserId)
    {
        CourseID = couserId;
        // The questions arrive later in GetQuestionsCallBack; until then the answer arrays are
        // still null.
        MonoSingleton<HttpRequset>.Instance.GetQuestions(couserId, callback: GetQuestionsCallBack);
    }

    public void GetQuestionsCallBack(ResultBase msg)
    {
        // The as cast yields null for any result that is not a Questions object, and that case is
        // only logged.
        Questions questions = msg as Questions;
        if (questions != null)
        {
            Debug.Log("获取作业成功");
            InitializeQuestions(questions);
        }
        else
            Debug.Log("获取作业失败");
    }

    public void InitializeQuestions(Questions questions)
    {
        homeworkQuestions.Clear();
        for (int i = 0; i < questions.questions.Length; i++)
        {
            // Each server entry carries its question as JSON; only the first converted
            // HomeworkQuestion is kept, so homeworkQuestions lines up index for index with
            // questions.questions.
            homeworkQuestions.Add(HomeworkInfoController.JsonToHomeworkInfo(questions.questions[i].question)[0]);
        }
        questionsInfo = questions;
        questionNum = homeworkQuestions.Count;
        currentQuestionNum = 0;
        // New arrays discard answers from any earlier load and are sized to questionNum so every
        // question index is valid in all three collections.
        playerAnswers = new string[questionNum];
        answersOver = new bool[questionNum];
        // UpdatePanel reads homeworkQuestions[0], so at least one question must have been
        // returned.
        UpdatePanel();
    }

    public void UpdatePanel()
    {
        // The type is cached because ChooseAnswerDown branches on it when the next option is
        // clicked.
        curretQuestionType = homeworkQuestions[currentQuestionNum].type;
        // Example: index 2 of 5 questions shows "(3/5)".
        ProgressText.text = "(" + (currentQuestionNum + 1).ToString()+"/"+questionNum+")";
        QuestionText.text = homeworkQuestions[currentQuestionNum].desc;
        switch (curretQuestionType)
        {
            // None leaves both option panels as they were but still refreshes the bottom buttons.
            case QuestionType.None:
                break;
            case QuestionType.SingleChoose:
                UpdateChoosePanel();
                break;
            case QuestionType.MultipleChoose:
                UpdateChoosePanel();
                break;
            // Judgment questions use the separate JudgePanel; its buttons are not restyled here,
            // so an earlier judgment choice is not shown.
            case QuestionType.Judgment:
                ChoosePanel.SetActive(false);
                JudgePanel.SetActive(true);
                break;
            default:
                break;
        }
        UpdateBottomButtons();
    }

    public void UpdateChoosePanel()
    {
        ChoosePanel.SetActive(true);
        JudgePanel.SetActive(false);
        // Loops over every option button so that buttons beyond this question's answer count are
        // hidden instead of keeping text from a previous question.
        for (int i = 0; i < OptionObjs.Count; i++)
        {
            if (i < homeworkQuestions[currentQuestionNum].answers.Count)
            {
                OptionObjs[i].SetActive(true);
                // Label is a space, the option letter and the option text; index 1 gives " B"
                // followed by that answer's desc.
                OptionText[i].text =" "+ Convert.ToChar(65 + i).ToString() + homeworkQuestions[currentQuestionNum].answers[i].desc;
                if (playerAnswers[currentQuestionNum]!=null)
                {
                    // Lights each option whose letter appears in the saved answer, so returning to
                    // a question redraws the earlier choice; a saved "AC" lights indexes 0 and 2.
                    if (playerAnswers[currentQuestionNum].Contains(Convert.ToChar((65 + i)).ToString()))
                    {
                        OptionObjs[i].GetComponent<Image>().sprite = ChooseImage;
                    }
                    else
                    {
                        OptionObjs[i].GetComponent<Image>().sprite = UnChooseImage;
                    }
                }
                else
                {
                    OptionObjs[i].GetComponent<Image>().sprite = UnChooseImage;
                }
           
            }
            else
            {
                OptionObjs[i].SetActive(false);
            }
        }
    }

    public void UpdateBottomButtons()
    {
        // The first question shows Submit only when it is also the last one.
        if (currentQuestionNum == 0)
        {
            // Next is enabled only when the question is answered and a second question exists to
            // move to.
            if (answersOver[currentQuestionNum] && questionNum > 1)
            {
                NextQuestionButton.SetActive(true);
                NextQuestionUnChooseButton.SetActive(false);
            }
            else
            {
                NextQuestionButton.SetActive(false);
                NextQuestionUnChooseButton.SetActive(true);
            }
            LastQuestionButton.SetActive(false);
            LastQuestonUnChooseButton.SetActive(true);
            SubmitButton.SetActive(questionNum == 1 && answersOver[currentQuestionNum]);
            CancelButton.SetActive(false);
        }
        else if (currentQuestionNum == questionNum - 1)
        {
            //显示按钮
            if (answersOver[currentQuestionNum])
            {
                // On the last question Submit appears once it has an answer, Next is hidden and
                // Back is enabled.
                SubmitButton.SetActive(true);
            }
            else
            {
                SubmitButton.SetActive(false);
            }

            LastQuestionButton.SetActive(true);
            LastQuestonUnChooseButton.SetActive(false);
            NextQuestionUnChooseButton.SetActive(false);
            NextQuestionButton.SetActive(false);

        }
        else
        {
            // Middle questions: Back is always usable, Next only once this question is answered,
            // and Submit stays hidden.
            if (answersOver[currentQuestionNum])
            {
                NextQuestionButton.SetActive(true);
                NextQuestionUnChooseButton.SetActive(false);
            }
            else
            {
                NextQuestionButton.SetActive(false);
                NextQuestionUnChooseButton.SetActive(true);
            }
            LastQuestionButton.SetActive(true);
            LastQuestonUnChooseButton.SetActive(false);
            SubmitButton.SetActive(false);
            CancelButton.SetActive(false);
        }
    }

    //当前页面题目的回答为该选项
    public void ChooseAnswerDown(string option)
    {
        // option is a one-letter string from the clicked button; how it is stored depends on the
        // question type cached by UpdatePanel.
        switch (curretQuestionType)
        {
            case QuestionType.None:
                break;
            case QuestionType.SingleChoose:
                // Single choice replaces any earlier answer, then restyles each option so only
                // index (letter minus 65) keeps the chosen sprite; clicking "B" lights index 1.
                playerAnswers[currentQuestionNum] = option;
                char c = option.ToCharArray()[0];
                for (int i = 0; i < homeworkQuestions[currentQuestionNum].answers.Count; i++)
                {
                    if (Convert.ToInt32(c) - 65 == i)
                    {
                        OptionObjs[i].GetComponent<Image>().sprite = ChooseImage;
                    }
                    else
                    {
                        OptionObjs[i].GetComponent<Image>().sprite = UnChooseImage;
                    }
                }
                answersOver[currentQuestionNum] = true;
                break;
            case QuestionType.MultipleChoose:
                // Multiple choice toggles the clicked letter: a letter already in the answer is
                // removed, any other letter is added.
                char c2 = option.ToCharArray()[0];
                // A null answer becomes an empty string so Contains and ToCharArray below can run.
                if (playerAnswers[currentQuestionNum] == null)
                    playerAnswers[currentQuestionNum] = "";
                //当点击已经点击过的，那么执行取消该项
                if (playerAnswers[currentQuestionNum].Contains(option))
                {
                    //取消该项
                    OptionObjs[Convert.ToInt32(c2) - 65].GetComponent<Image>().sprite = UnChooseImage;
                    // Walks the answer string and deletes the character matching the clicked
                    // letter, leaving the rest in their sorted order.
                    for (int i = 0; i < playerAnswers[currentQuestionNum].Length; i++)
                    {
                        if (playerAnswers[currentQuestionNum][i].ToString() == option)
                        {
                            playerAnswers[currentQuestionNum] = playerAnswers[currentQuestionNum].Remove(i, 1);
                        }
                    }
                    // Removing the last letter leaves an empty answer, so the question counts as
                    // unanswered again and Next or Submit is withdrawn.
                    if (playerAnswers[currentQuestionNum].Length < 1)
                    {
                        answersOver[currentQuestionNum] = false;
                    }
                }
                else
                {
                    //选择该项
                    OptionObjs[Convert.ToInt32(c2) - 65].GetComponent<Image>().sprite = ChooseImage;
                    //将玩家回答排序
                    char[] chars = playerAnswers[currentQuestionNum].ToCharArray();
                    // Existing letters plus the new one are sorted so the answer has a fixed
                    // order, so a Submit comparison with rightAnswer does not depend on click
                    // order; holding "C" and clicking "A" stores "AC".
                    List<string> answers = new List<string>();
                    for (int i = 0; i < chars.Length; i++)
                    {
                        answers.Add(chars[i].ToString());
                    }
                    answers.Add(option);
                    answers.Sort();
                    // Rebuilds the string by inserting each sorted letter at its own index, which
                    // appends them in order.
                    playerAnswers[currentQuestionNum] = "";
                    for (int i = 0; i < answers.Count; i++)
                    {
                        playerAnswers[currentQuestionNum] = playerAnswers[currentQuestionNum].Insert(i, answers[i]);
                    }
                    answersOver[currentQuestionNum] = true;
                }
                break;
            case QuestionType.Judgment:
                // Judgment stores the passed value as is and marks the question answered without
                // restyling anything.
                playerAnswers[currentQuestionNum] = option;
                answersOver[currentQuestionNum] = true;
                break;
            default:
                break;
        }
        // Redrawn after every click because an answer can change whether Next or Submit is
        // allowed.
        UpdateBottomButtons();
    }

    public void LastQuestion()
    {
        // Expects a previous question to exist; UpdateBottomButtons hides LastQuestionButton on
        // the first question.
        currentQuestionNum--;
        UpdatePanel();
    }

    public void NextQuestion()
    {
        // Expects a later question to exist; NextQuestionButton is hidden on the last question.
        currentQuestionNum++;
        UpdatePanel();
    }

    public void Exit()
    {
        // Leaves without submitting; the collected answers remain in this component until the next
        // InitializeQuestions call.
        MajorCityUIManager.Instance.PushPanel(UIPanelType.MajorCityPanel);
    }

    public void Submit()
    {
        // a counts questions whose answer string equals rightAnswer exactly, so a multiple-choice
        // answer scores only when all its letters match.
        int a = 0;
        for (int i = 0; i < homeworkQuestions.Count; i++)
        {
            print(homeworkQuestions[i].rightAnswer + ":" + playerAnswers[i]);
            if (homeworkQuestions[i].rightAnswer.ToString()== playerAnswers[i].ToString())
            {
                // The score is the floored percentage of matches: 2 correct out of 3 gives
                // floor(66.67) = 66.
                a++;
            }
        }
        //回答正确率
        int score = Mathf.FloorToInt(100f * a / (homeworkQuestions.Count));
        // 上传回答和正确率
        string playerAnswersJson = HomeworkInfoController.AnswerToJson(playerAnswers);
        // Uploads the JSON-encoded answers and the score as a string for the current user; the
        // null callback means no response is handled here.
        MonoSingleton<HttpRequset>.Instance.SubmitHomework(ProcessController.Instance.UserId, playerAnswersJson, score.ToString(), null);
        for (int i = 0; i < playerAnswers.Length; i++)
        {
            print(playerAnswers[i]);
        }
        // Returns to the main city panel right after the upload call.
        MajorCityUIManager.Instance.PushPanel(UIPanelType.MajorCityPanel);
    }


}
