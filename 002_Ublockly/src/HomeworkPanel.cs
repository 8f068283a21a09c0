/*
 * Builds one row for each entry of ProcessController.homeworkList when the panel wakes. Each row
 * is a HomeworkSinglePanel filled from its entry, and Exit returns to the main city panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HomeworkPanel : MonoBehaviour
{
    [SerializeField]
    private Text SchoolNameText;
    [SerializeField]
    private Text ClassNameText;

    public GameObject HomeworkSinglePanel;
    public GameObject HomeworkSinglePanelParent;

    public void Awake()
    {
        // A null list leaves the panel empty; a list with no entries also builds nothing.
        if (ProcessController.Instance.homeworkList == null)
            return;

        if (ProcessController.Instance.homeworkList.homeworkInfos.Length > 0)
            if (HomeworkSinglePanelParent.transform.childCount == 0)
                StartCoroutine(InitializePanel());
    }
    IEnumerator InitializePanel()
    {
        for (int i = 0; i < ProcessController.Instance.homeworkList.homeworkInfos.Length; ++i)
        {
            GameObject button = Instantiate(HomeworkSinglePanel, HomeworkSinglePanelParent.transform);
            HomeworkSinglePanel homeworkSinglePanel = button.GetComponent<HomeworkSinglePanel>();

            // Each row gets its entry's course id, time, course name and accuracy, plus an empty
            // teacher name.
            homeworkSinglePanel.InitinalPanel(ProcessController.Instance.homeworkList.homeworkInfos[i].courseId,
                                              string.Empty,
                                              ProcessController.Instance.homeworkList.homeworkInfos[i].homeworkTime,
                                               ProcessController.Instance.homeworkList.homeworkInfos[i].courseName,
                                              ProcessController.Instance.homeworkList.homeworkInfos[i].accuracy);
        }
        yield return 0;
    }
    public void Exit()
    {
        MajorCityUIManager.Instance.PushPanel(UIPanelType.MajorCityPanel);
    }
}
