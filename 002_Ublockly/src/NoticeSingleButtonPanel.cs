/*
 * One notice title button. OnClick shows the chosen sprite, rewrites the title from
 * recentNotify[number] and reports itself to noticePanel. CacleClick only restores the unchosen
 * sprite. NoticePanel sets number and noticePanel before any click.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeSingleButtonPanel : MonoBehaviour
{
    [HideInInspector]
    public NoticePanel noticePanel;
    [HideInInspector]
    public int number;
    public Image image;
    public Sprite UnChooseImage;
    public Sprite ChooseImage;
    public Text TitleText;

    /// <summary>
    /// 修改自身图片
    /// 通知面板修改部分
    /// </summary>
    public void OnClick()
    {
        image.sprite = ChooseImage;
        TitleText.text = ProcessController.Instance.recentNotify.notifyInfos[number].title;
        noticePanel.SingleButtonOnClick(this,number);
    }
    /// <summary>
    /// 修改自身图片
    /// </summary>
    public void CacleClick()
    {
        image.sprite = UnChooseImage;
    }
}
