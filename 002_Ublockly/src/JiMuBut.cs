/*
 * Opens the library view when clicked, unless EditObjects reports a long press in progress. It
 * first deselects any active item or terrain entry through OperatingButton. When bottomBG is
 * hidden it shows bottomBG, the web image and returnBG and calls webCtrl.Show. It then activates
 * buttom and jimuPlane, hides cameraCollider, diqiu and UI, widens a narrowed camera viewport and
 * switches StateManager to BuildingBlock.
 */
using DG.Tweening;
using DORRITOR.Runtime;
using LE_LevelEditor.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图书馆大按钮，用来弹出图书馆以及来关闭图书馆
/// 涉及的物体有
/// 边框移动（边框大小变化使用的是DOTween）
/// 图书馆出现或者消失
/// 二级按钮出现或者消失
/// 摄像机旋转改变变大，摄像机位置移动并且隐藏角色
/// 地球消失
/// </summary>
public class JiMuBut : MonoBehaviour
{
    public GameObject web;
    /// <summary>
    /// 网页控件窗口大小变化
    /// </summary>
    public WebCtrl webCtrl;

    public GameObject cameraCollider;
    public GameObject UI;
    public GameObject diqiu;
    public GameObject jimuPlane;
    public GameObject buttom;
    public GameObject bottomBG;
    public GameObject returnBG;
    public LE_GUIInterface le_event;
    Transform zhinanzhen;
    public static float startZhiNanZhen;
    public AudioSource nowSource;
    public EditObjects editObjects;
    // Use this for initialization
    void Start()
    {
        // Requires Camera.main to carry ControllerCamera; the parent of the stored transform is
        // the camera whose viewport OnClick reads.
        zhinanzhen = Camera.main.GetComponent<ControllerCamera>().zhinanzhen.transform.parent;
        editObjects = FindObjectOfType<EditObjects>();
    }

    //Update is called once per frame
    void Update()
    {

    }

    //点击图书馆按钮
    public void OnClick()
    {
        if(editObjects.isDownLongPrass==false)
        {AudioController.Instance.isjimu = false;
        //物体按钮是点击状态
        if (OperatingButton.Instance.isItemEnter)
        {
            // Passing the entry that is already selected takes OperatingButton's same-entry path,
            // which toggles the selection off and clears lastItemObj; the terrain call below works
            // the same way.
            OperatingButton.Instance.OnElementTypeClick(OperatingButton.Instance.lastItemObj);
        }
        //地形按钮是点击状态
        else if (OperatingButton.Instance.isTerrainEnter == true)
        {
            OperatingButton.Instance.OnTerrainTypeClick(OperatingButton.Instance.lastTerrainObj);
        }

        //图书馆出来判断
        if (bottomBG.activeSelf == false)
        {
            //二级按钮出来
            bottomBG.SetActive(true);
            web.GetComponent<Image>().enabled = true;
            returnBG.SetActive(true);
            webCtrl.Show();
        }
        //二级按钮未出来
        buttom.SetActive(true);
        //图书馆板块出来
        jimuPlane.SetActive(true);
        cameraCollider.SetActive(false);
        //摄像机、角色、地球设置参考图书馆板块出来之前
        //已发生变化控制最近边框量
        startZhiNanZhen = zhinanzhen.parent.GetComponent<Camera>().rect.x;

            // Exact float comparison: only a viewport x of exactly 0.7f starts the 0.1 second
            // tween to the full-screen rect (0,0,1,1).
            if (startZhiNanZhen == 0.7f)
            {
                DOTween.To(()=> zhinanzhen.parent.GetComponent<Camera>().rect, y=> zhinanzhen.parent.GetComponent<Camera>().rect = y, new Rect(0,0,1,1), 0.1f);
            }
        //控制二级菜单的地球状态
        diqiu.SetActive(false);
        //控制编辑状态
        StateManager.editState = StateManager.EditState.BuildingBlock;
        UI.SetActive(false);}
    }
}
