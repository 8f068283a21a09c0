/*
 * Switches the editor's panels between scene editing, the graphical programming view and full
 * screen. Button leaves the programming view for scene editing. EditorScreen hides the editing
 * panels for full screen and records in Right.nowState which view it left, so that
 * Right.ShowEditBuilding can restore it. Start must run before EditorScreen, because it caches
 * EditObjects, the camera mover and the compass parent.
 */
using UnityEngine;
using UnityEngine.UI;
using DORRITOR.Runtime;
using DG.Tweening;
using LE_LevelEditor;

public class Return : MonoBehaviour
{
    private float timer;
    private bool isOne;//当设置为true时，发送返回指令
    private bool isTwo;//当设置为true时，发送图形编程按钮指令
    /// <summary>
    /// 投射摄像机控制器
    /// </summary>
    public GameObject cameraCollider;
    public GameObject UI;//场景编辑处的按钮
    public GameObject diqiu;//编程界面的Canvas
    public GameObject jimuPlane;//编程界面中包含在内的Canvas
    public GameObject buttom;//编程界面的返回按钮
    /// <summary>
    /// 图形编程显示的图片
    /// </summary>
    public Image web;
    /// <summary>
    /// 网页
    /// </summary>
    public WebCtrl webctrl;
    private Transform zhinanzhen;
    /// <summary>
    /// 底部物体栏
    /// </summary>
    public GameObject buttomBG;
    /// <summary>
    /// 左上角的‘返回’
    /// </summary>
    public GameObject returnBG;
    /// <summary>
    /// 右上角的部分，包括小摄像机的显示和隐藏
    /// </summary>
    public GameObject right;

    #region 音频播放
    public BlocklyUIManager blocklyUIManager;//获得Blockily的界面管理（使用它当中的Play和Stop函数）
    public Right right_cs;
    #endregion
    /// <summary>
    /// 当前的编程界面是在UI方法中的，（场景编辑界面）还是小Button中的（图形编程界面）
    /// </summary>
    private bool isHide;
    /// <summary>
    /// 是否处于编辑器模式
    /// </summary>
    public bool isfull;
    private MoveTheCamera moveTheCamera;
    private EditObjects editObjects;
    #region Audio
    /// <summary>
    /// 添加一个AudioSource 组件，用于播放背景音乐
    /// </summary>
    public AudioSource audioSource;
    #endregion


    void Start()
    {
        editObjects = Camera.main.transform.parent.parent.GetComponent<EditObjects>();
        // zhinanzhen is the parent of the camera controller's compass; Button tweens the viewport
        // of the camera one level above it.
        zhinanzhen = Camera.main.GetComponent<ControllerCamera>().zhinanzhen.transform.parent;
        moveTheCamera=GameObject.FindObjectOfType<MoveTheCamera>();
    }
    /// <summary>
    /// 从图形编程界面返回到场景编辑界面上按钮的交互功能
    /// </summary>
    public void Button()
    {
        AudioController.Instance.isjimu = true;//如果是通过此脚本切换场景只需要执行此脚本
        isOne = false;
        UI.SetActive(true);
        cameraCollider.SetActive(true);
        diqiu.SetActive(true);
        buttomBG.SetActive(false);
        StateManager.editState = StateManager.EditState.Material;
        buttom.SetActive(false);
        web.GetComponent<Image>().enabled = false;
        returnBG.SetActive(false);
        webctrl.Hide();
        // Only when JiMuBut.startZhiNanZhen equals 0.7 is that camera's viewport tweened over 0.3
        // seconds to a rect starting at 0.7 of the screen width.
        if (JiMuBut.startZhiNanZhen == 0.7f)
        {
            DOTween.To(() => zhinanzhen.parent.GetComponent<Camera>().rect, y => zhinanzhen.parent.GetComponent<Camera>().rect = y, new Rect(0.7f, 0, 1, 1), 0.3f);
        }
    }
    /// <summary>
    /// 在场景编辑界面中点击全屏的交互脚本
    /// </summary>
    public void EditorScreen()
    {
        editObjects.isfull = true;
        moveTheCamera.isFullScrene=true;
        // The last terrain and element type buttons are passed back to their click handlers before
        // the panels are hidden.
        if (OperatingButton.Instance.lastTerrainObj != null)
        {
            OperatingButton.Instance.OnTerrainTypeClick(OperatingButton.Instance.lastTerrainObj);
        }
        if (OperatingButton.Instance.lastItemObj != null)
        {
            OperatingButton.Instance.OnElementTypeClick(OperatingButton.Instance.lastItemObj);
        }
        // An active programming return button means full screen is entered from the programming
        // view, recorded as JiMu; otherwise it is entered from scene editing, recorded as SuCai.
        if (buttom.activeSelf)
        {
            right_cs.nowState = "JiMu";
            if (blocklyUIManager.stop.activeSelf)  //如果物体在音频播放的时候点全屏的按钮，强制把所有声音暂停
            {
                blocklyUIManager.Stop();
            }
            diqiu.SetActive(false);
            zhinanzhen.gameObject.SetActive(false);
            buttomBG.SetActive(false);
            buttom.SetActive(false);
            returnBG.SetActive(false);

            // Right hides this small camera panel again when full screen ends.
            right.SetActive(true);
            web.GetComponent<Image>().enabled = false;
            webctrl.Hide();
        
        }
        else
        {
            right_cs.nowState = "SuCai";
            if (blocklyUIManager.stop.activeSelf)  //如果物体在音频播放的时候点全屏的按钮，强制把所有声音暂停
            {
                blocklyUIManager.Stop();
            }
            UI.SetActive(false);
            zhinanzhen.gameObject.SetActive(false);
            cameraCollider.SetActive(false);
            diqiu.SetActive(false);
            right.SetActive(true);

        }
    }
}
