/*
 * Shows recent notices. Awake builds one NoticeSingleButtonPanel for each entry of
 * ProcessController.recentNotify. A button's click comes back through SingleButtonOnClick, which
 * moves the highlight and shows that notice's content and time. lastChoosePanel holds the
 * highlighted button, so only one is selected at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class NoticePanel : MonoBehaviour
{
    public Text NoticeText;
    public Text NoticeTimeText;

    public GameObject NoticeSingleButton;
    public GameObject ButtonParent;

    NoticeSingleButtonPanel lastChoosePanel;

    /// <summary>
    /// 构建UI界面
    /// </summary>
    public void Awake()
    {
        // recentNotify must be non-null; an empty list shows the no-notice text and builds
        // nothing.
        if (ProcessController.Instance.recentNotify.notifyInfos.Length > 0)
        {
            if (ButtonParent.transform.childCount == 0)
                StartCoroutine(InitializePanel());
        }
        else
        {
            NoticeText.text = "暂无通知";
        }
    }
    IEnumerator InitializePanel()
    {
        for (int i = 0; i < ProcessController.Instance.recentNotify.notifyInfos.Length; ++i)
        {
            GameObject button= Instantiate(NoticeSingleButton, ButtonParent.transform);
            NoticeSingleButtonPanel noticeSingleButtonPanel = button.GetComponent<NoticeSingleButtonPanel>();
            
            // The index and back reference must be set before OnClick, which uses both.
            noticeSingleButtonPanel.number = i;
            noticeSingleButtonPanel.noticePanel = this;
            noticeSingleButtonPanel.TitleText.text = ProcessController.Instance.recentNotify.notifyInfos[i].title;
            // Selecting the first button as it is made fills the content area with notice 0.
            if (i == 0)
                noticeSingleButtonPanel.OnClick(); 
        }
        yield return 0;
    }

    public void SingleButtonOnClick(NoticeSingleButtonPanel noticeSingleButtonPanel, int number)
    {
        //修改正文信息
        if (lastChoosePanel != null && lastChoosePanel != noticeSingleButtonPanel)
        {
            lastChoosePanel.CacleClick();
        }
        lastChoosePanel = noticeSingleButtonPanel;

        NoticeText.text = ProcessController.Instance.recentNotify.notifyInfos[number].content;
        NoticeTimeText.text = ProcessController.Instance.recentNotify.notifyInfos[number].createTime;
    }
    public void Exit()
    {
        MajorCityUIManager.Instance.PushPanel(UIPanelType.MajorCityPanel);
        
        // reset selection to the first notice
        if (ButtonParent.transform.childCount != 0)
            ButtonParent.transform.GetChild(0).GetComponent<NoticeSingleButtonPanel>().OnClick();
    }   
}
