/*
 * Controls the full-screen view. PlayAni and StopAni swap the play and stop buttons, start or stop
 * Blockly playback, and turn off mouse editing while playback runs. ShowEditBuilding leaves full
 * screen, stopping playback first, and restores the panels of the view named in nowState, which
 * Return.EditorScreen sets.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;
using DORRITOR.Runtime;


public class Right : MonoBehaviour
{
    /// <summary>
    /// 全屏时图形编程界面的播放按钮
    /// </summary>
    public GameObject play;
    /// <summary>
    /// 全屏时图形编程界面的停止按钮
    /// </summary>
    public GameObject stop;
    /// <summary>
    /// 全屏时图形编程界面的返回按钮
    /// </summary>
    public GameObject returnBG;
    #region Audio
    public BlocklyUIManager blockUIManager;//获得blockly界面管理
    public EditObjects editObject;//鼠标控制脚本
    #endregion

    #region 场景界面用到的
    public WebCtrl webctrl;
    public Image web;//全屏按钮
    public GameObject cameracontroller;
    public GameObject background;
    public GameObject buttom;

    public GameObject bottomBG;
    public GameObject diqiu;
    public GameObject zhinanzhen;
    public GameObject right;//右击场景编辑界面的小相机面板
    #endregion

    private MoveTheCamera moveTheCamera;
    /// <summary>
    /// True between PlayAni and StopAni. ShowEditBuilding checks it so that playback and mouse
    /// editing are reset before the panels return.
    /// </summary>
    private bool isplay;
    public string nowState = string.Empty;
    void Start()
    {
        moveTheCamera = FindObjectOfType<MoveTheCamera>();
    }

    void Update()
    {
    }


    public void PlayAni()
    {
        isplay = true;
        play.SetActive(false);
        stop.SetActive(true);
        blockUIManager.Play();
        //暂停鼠标控制脚本
        editObject.enabled = false;
    }
    public void StopAni()
    {
        isplay = false;
        play.SetActive(true);
        stop.SetActive(false);
        blockUIManager.Stop();
        editObject.enabled = true;
    }

    public void ShowEditBuilding()
    {
        editObject.isfull = false;
        moveTheCamera.isFullScrene = false;
        // JiMu restores the programming view and its web page, and SuCai restores scene editing;
        // any other value only clears the full-screen flags.
        if (nowState == "JiMu")
        {
            if (isplay)
            {
                StopAni();
            }
            zhinanzhen.SetActive(true);
            diqiu.SetActive(true);
            returnBG.SetActive(true);
            buttom.SetActive(true);
            bottomBG.SetActive(true);
            web.GetComponent<Image>().enabled = true;
            webctrl.Show();
          
            right.SetActive(false);
        }

        else if (nowState == "SuCai")
        {
            if (isplay)
            {
                StopAni();
            }
            zhinanzhen.SetActive(true);
            diqiu.SetActive(true);
            cameracontroller.SetActive(true);
            background.SetActive(true);
            
            right.SetActive(false);
        }
    }
}
