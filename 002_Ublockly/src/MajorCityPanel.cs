/*
 * Main city hub: opens the homework, notice and course panels through MajorCityUIManager, the
 * course panel with AddPanel and the others with PushPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MajorCityPanel : MonoBehaviour
{
    [SerializeField]
    GameObject CourseButton;

    private void Awake()
    {
        // A user with no classes gets no course button, since CoursePanel reads the first class.
        if (ProcessController.Instance.userInfo.classesInfo.Length == 0)
            CourseButton.SetActive(false);
    }
    public void OpenHomework()
    {
        MajorCityUIManager.Instance.PushPanel(UIPanelType.HomeWorkPanel);
    }
    public void OpenNotice()
    {
        MajorCityUIManager.Instance.PushPanel(UIPanelType.NoticePanel);
    }
    public void OpenCourse()
    {
        MajorCityUIManager.Instance.AddPanel(UIPanelType.CoursePanel);
            }   
}
