/*
 * One homework row: InitinalPanel fills the labels and keeps the course id, and EntryQuestion
 * opens the answer panel and hands it that id.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeworkSinglePanel : MonoBehaviour
{
    string courseId;

    [SerializeField]
    public Image headTextureText;
    [SerializeField]
    public Text teacherNameText;
    [SerializeField]
    public Text timeText;
    [SerializeField]
    public Text courseNameText;
    [SerializeField]
    public Text accuracyText;

    public GameObject answerHomeworkPamel;
    public void InitinalPanel(string couserId,string teacherName, System.DateTime time, string couseName, string accuracy)
    {
        this.courseId = couserId;
        teacherNameText.text = teacherName;
        // Shows only the time of day in the current culture's short format; the date is dropped.
        timeText.text = time.ToShortTimeString();
        courseNameText.text = couseName;
        accuracyText.text = accuracy;
    }
    public void EntryQuestion()
    {
        // Pushes the answer panel first, then initializes it with this row's course id.
        MajorCityUIManager.Instance.PushPanel(UIPanelType.AnswerPanel);
        answerHomeworkPamel.GetComponent<AnswerHomeworkPanel>().Initialize(courseId);
    }
}
