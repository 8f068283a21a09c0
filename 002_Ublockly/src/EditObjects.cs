/*
 * Runs touch-driven selection and placement editing for map objects. A tap selects an object, and
 * a still press held until a progress image fills enters edit mode. In edit mode, dragging the
 * object snaps it to a map grid and tints it green or red by placement validity. LateUpdate reads
 * pointer input each frame and routes it through EnterClick, ExitClick, ExitSelect and ClickGood,
 * while FixedUpdate drives JudgeTime, which calls ChangAnGood once the image is full. ChangAnGood
 * snapshots the object and opens an editor panel; OnQueDing, OnQuXiao, OnClickXianShi and
 * OnClickShanChu all end in OnClickFalse, which restores the UI and clears edit state. Selection
 * lives in nowObj, lastObj and several flags mirrored into GoodStat.Instance, and world positions
 * shift by 150 (150.5 for cameras) to and from map coordinates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeWorld;
using CodeWorld.Framework;

/// <summary>
/// The flags form a small state machine: isDownMouse marks a press on an object, isDown a press on
/// the already selected one, isDownMove a press that moved too far, isDownClick a standing
/// selection, isDownLongPrass edit mode and istuodong an active drag.
/// </summary>
public class EditObjects : MonoBehaviour
{
    /// <summary>
    /// Looked up in Start and called with Trigger-tagged objects when they are selected or
    /// deselected.
    /// </summary>
    public AttributeController attributeController;
    /// <summary>
    /// Set in ChangAnGood to whether the edited object's objType is Trigger.
    /// </summary>
    private bool istrigger;
    /// <summary>
    /// Gates the green tint for Trigger and City_Floor objects during a drag: with no overlap they
    /// turn green only while this is true, otherwise red.
    /// </summary>
    public bool nowbool = true;
    /// <summary>
    /// 语言模块右侧GameObject
    /// </summary>
    public GameObject right;
    /// <summary>
    /// 语言模块Text
    /// </summary>
    public Text text;
    /// <summary>
    /// 移动按键
    /// </summary>
    public GameObject yidong;
    /// <summary>
    /// 旋转按键
    /// </summary>
    public GameObject xuanzhuan;
    /// <summary>
    /// 缩放按键
    /// </summary>
    public GameObject suofang;
    /// <summary>
    /// 取消完成按键
    /// </summary>
    public GameObject quedingquxiao;
    /// <summary>
    /// 隐藏按键
    /// </summary>
    public GameObject yincang;
    /// <summary>
    /// 删除按键
    /// </summary>
    public GameObject quxiao;
    /// <summary>
    /// 当前编辑的对象
    /// </summary>
    public GameObject nowObj;
    /// <summary>
    /// 上一个编辑的对象
    /// </summary>
    public GameObject lastObj;
    /// <summary>
    /// 网格
    /// </summary>
    private WangGe wangge;
    /// <summary>
    /// 编辑模块
    /// </summary>
    public GameObject editMode;
    /// <summary>
    /// 修改名字模块
    /// </summary>
    public GameObject changeNameBG;
    /// <summary>
    /// Trigger编辑按钮
    /// </summary>
    public GameObject editModeTrigger;
    /// <summary>
    /// 相机编辑按钮
    /// </summary>
    public GameObject editModeCamera;
    /// <summary>
    /// If full.
    /// </summary>
    public bool isfull;
    /// <summary>
    /// The timer.
    /// </summary>
    public float timer;
    /// <summary>
    /// 判断是否是编辑模式
    /// </summary>
    private bool isPut;
    /// <summary>
    /// The is down mouse.
    /// </summary>
    public bool isDownMouse;
    /// <summary>
    /// 判断是否是点击
    /// </summary>
    public bool isDownClick;
    /// <summary>
    /// 判断是否是长按
    /// </summary>
    public bool isDownLongPrass;
    /// <summary>
    /// 判断是否是移动
    /// </summary>
    public bool isDownMove;
    /// <summary>
    /// The is down.
    /// </summary>
    public bool isDown;
    /// <summary>
    /// The bottom com.
    /// </summary>
    private BottomCommand bottomCom;
    /// <summary>
    /// 初始化对象的数据
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// Together with startPos and startScl, captured in ChangAnGood and written back by OnQuXiao
    /// always, and by OnQueDing only when the object is red.
    /// </summary>
    private Quaternion startRot;
    private Vector3 startScl;
    /// <summary>
    /// 判断对象打绿色点
    /// </summary>
    public bool isexit;
    /// <summary>
    /// Set when a press lands on an LE_ObjectEditHandleCollider handle instead of on an object.
    /// </summary>
    public bool isJianTou;
    private float distance;
    /// <summary>
    /// Collider height times this component's own lossy y scale, computed in ChangAnGood.
    /// </summary>
    private float length;
    /// <summary>
    /// Screen position of the point 5 units below the edited object, where the confirm and cancel
    /// buttons are placed.
    /// </summary>
    private Vector3 scenePoint;
    private Vector3 worldPoint;

    /// <summary>
    /// The object tagged BlocklyTarget; lastObj is reset to its GameObject after a deselect and on
    /// leaving edit mode.
    /// </summary>
    private Blockly nullBlockly;
    public GameObject TerrainGrid_Big;
    public TerrainGrid TerrainGrid_Small;
    public Terrain terrain;
    /// <summary>
    /// Layer 8 only, so drag raycasts ignore every other layer and the object follows the pointer
    /// only over layer 8 surfaces.
    /// </summary>
    private LayerMask mask = 1 << 8;
    private LayerMask mask1 = 1 << 19;
    /// <summary>
    /// 开启拖动的值
    /// </summary>
    public bool istuodong = false;
    /// <summary>
    /// Receives the final out flag of TerrainGrid_Small.UpdateGrid.
    /// </summary>
    bool c;
    /// <summary>
    /// Latest snapped map position from MoveCheck or AddCheck during a drag; on release it is
    /// passed to MoveObject to commit the placement.
    /// </summary>
    private Vector3 vet3;
    /// <summary>
    /// 全局地球按钮
    /// </summary>
    public GameObject diqiu;
    /// <summary>
    /// 指南针
    /// </summary>
    public GameObject zhinanzhen;
    /// <summary>
    /// 地球旋转
    /// </summary>
    public GameObject diqiucontroller;
    /// <summary>
    /// 右侧Bar
    /// </summary>
    public GameObject rightUI;

    public GameObject buttomUI;
    /// <summary>
    /// Camera component whose isWan and isrotate flags block selection while set.
    /// </summary>
    private ControllerCamera crontroller;
  
    /// <summary>
    /// zoomingSize of the edited object captured in ChangAnGood and written back by ExitEnd on
    /// cancel.
    /// </summary>
    int beishu =1;
    /// <summary>
    /// 判断是否是积木状态
    /// </summary>
    public bool isjimu;
    public JiMuBut jimu;
    public Return @return;
    private Transform[] goodSize1;

    public Image image;
    private Vector3 nowPos;
    /// <summary>
    /// Cached BoxCollider of the edited object; EditModlPoint fills it only while it is null.
    /// </summary>
    private BoxCollider now_Collider;
    /// <summary>
    /// ObjectMapController of the edited object, set in ChangAnGood for every type but Camera; its
    /// objMapPosIndicate goes into each MoveCheck and MoveObject call.
    /// </summary>
    private ObjectMapController objectMapController;
    public MoveTheCamera moveTheCamera;
    private CrontrollerCamera1 controllercamera;
    private bool isp1, isp2, isf1, isf2, isv1, isv2;
    public MapController mapController;
    /// <summary>
    /// objType and generalCategory are captured in ChangAnGood and passed to the map checks;
    /// generalCategory is refreshed only for non-Camera objects.
    /// </summary>
    private ObjType objType;
    private ObjGeneralCategory generalCategory;
    public GameObject stop;
    /// <summary>
    /// Height of the edited object above the terrain, taken when a drag starts; camera objects are
    /// kept this far above the sampled terrain while dragged.
    /// </summary>
    private float cha;
    /// <summary>
    /// Resolves scene objects once; requires the main camera to carry both CrontrollerCamera1 and
    /// ControllerCamera, and an object tagged BlocklyTarget with a Blockly component.
    /// </summary>
    void Start()
    {
        attributeController = FindObjectOfType<AttributeController>();
        wangge = FindObjectOfType<WangGe>();
        controllercamera = Camera.main.gameObject.GetComponent<CrontrollerCamera1>();
        crontroller = Camera.main.GetComponent<ControllerCamera>();
        bottomCom = FindObjectOfType<BottomCommand>();
        nullBlockly = GameObject.FindGameObjectWithTag("BlocklyTarget").GetComponent<Blockly>();
    }

    /// <summary>
    /// Runs in stages each frame: drag placement, coordinate text, press handling, release
    /// handling, then EditModlPoint.
    /// </summary>
    void LateUpdate()
    {
        //鼠标左键按下
        if (istuodong && !controllercamera.isStartTwo&&Input.touchCount<2)
        {
            // Tells the camera controller a drag is in progress for as long as istuodong stays
            // set; release clears it.
            controllercamera.isTuo = true;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Only hits on layer 8 within 500 units move the object; a miss leaves it where it was
            // this frame.
            if (Physics.Raycast(ray, out hit, 500, mask))
            {
                // The map checks report occupancy and coverage; most branches tint red when
                // occupancy exceeds coverage by more than their tolerance.
                float lastCovers = 0, lastOcquppy = 0;
                if (nowObj.CompareTag("Trigger"))
                {
                    // World positions shift by +150 into map space for the check and by -150 back;
                    // a hit at x = -20 is checked at 130, and a snapped 131 places the object at x
                    // = -19.
                    bool result = mapController.MoveCheck(nowObj.transform, hit.point + new Vector3(150, 0, 150),objectMapController.objMapPosIndicate,objType,generalCategory ,out vet3, out lastOcquppy, out lastCovers);
                    nowObj.transform.position = vet3 + new Vector3(-150, 0, -150);
                    // Any overlap above 0.01 turns the object red; otherwise nowbool decides.
                    if (lastOcquppy - lastCovers > 0.01f )
                    {
                        nowObj.GetComponent<NameInit>().OnChengeColor(Color.red);
                    }
                    else {
                        if ( nowbool)
                        {
                            nowObj.GetComponent<NameInit>().OnChengeColor(Color.green);
                        }
                        else
                        {
                            nowObj.GetComponent<NameInit>().OnChengeColor(Color.red);
                        }
                    }
                }
                else if(nowObj.GetComponent<NameInit>().objType == ObjType.Camera)
                {                   
                    mapController.AddCheck(nowObj.transform,hit.point + new Vector3(150.5f, 0, 150.5f),1,1, objType, generalCategory, out vet3, out lastOcquppy, out lastCovers);
                    // Uses 150.5 instead of 150; the height is cha plus the terrain height sampled
                    // at the position from before this assignment, so it trails the horizontal
                    // move by one frame.
                    nowObj.transform.position = new Vector3(vet3.x - 150.5f, cha+terrain.SampleHeight(nowObj.transform.position), vet3.z - 150.5f);
                    nowObj.GetComponent<NameInit>().OnChengeColor(Color.green);
                }else if (nowObj.CompareTag("City_Floor"))
                {
                    bool result = mapController.MoveCheck(nowObj.transform, hit.point + new Vector3(150, 0, 150),objectMapController.objMapPosIndicate, objType, generalCategory, out vet3, out lastOcquppy, out lastCovers);
                    nowObj.transform.position = vet3 + new Vector3(-150, 0, -150);
                    if (lastOcquppy - lastCovers > 0.01f)
                    {
                        nowObj.GetComponent<NameInit>().OnChengeColor(Color.red);
                    }
                    else
                    {
                        if (nowbool)
                        {
                            nowObj.GetComponent<NameInit>().OnChengeColor(Color.green);
                        }
                        else
                        {
                            nowObj.GetComponent<NameInit>().OnChengeColor(Color.red);
                        }
                    }
                }
                else if (nowObj.name.Split('/')[0] == "Vehicle")
                {
                    bool result = mapController.MoveCheck(nowObj.transform, hit.point + new Vector3(150, 0, 150), objectMapController.objMapPosIndicate, objType, generalCategory, out vet3, out lastOcquppy, out lastCovers);
                    nowObj.transform.position = vet3 + new Vector3(-150, 0, -150);
                    if (lastOcquppy - lastCovers > 0.01f)
                    {
                        nowObj.GetComponent<NameInit>().OnChengeColor(Color.red);
                    }
                    else
                    {
                        if (result)
                        {
                            nowObj.GetComponent<NameInit>().OnChengeColor(Color.green);
                        }
                        else
                        {
                            nowObj.GetComponent<NameInit>().OnChengeColor(Color.red);
                        }
                    }
                }
                else if (nowObj.CompareTag("City"))
                {
                    bool result = mapController.MoveCheck(nowObj.transform, hit.point + new Vector3(150, 0, 150), objectMapController.objMapPosIndicate,objType, generalCategory, out vet3, out lastOcquppy, out lastCovers);
                    nowObj.transform.position = vet3 + new Vector3(-150, 0, -150);
                    if (lastOcquppy - lastCovers > 0.1f||!result)
                    {
                        nowObj.GetComponent<NameInit>().OnChengeColor(Color.red);
                    }
                    else if (lastOcquppy - lastCovers < 0.1f&&result)
                    {
                        if (result)
                        {
                            nowObj.GetComponent<NameInit>().OnChengeColor(Color.green);
                        }
                        else
                        {
                            nowObj.GetComponent<NameInit>().OnChengeColor(Color.red);
                        }
                    }                    
                }
                else
                {                                      
                    bool result = mapController.MoveCheck(nowObj.transform, hit.point + new Vector3(150, 0, 150), objectMapController.objMapPosIndicate, objType, generalCategory, out vet3, out lastOcquppy, out lastCovers);
                    nowObj.transform.position = vet3 + new Vector3(-150, 0, -150);
                    if (result)
                    {
                        nowObj.GetComponent<NameInit>().OnChengeColor(Color.green);
                    }
                    else
                    {
                        nowObj.GetComponent<NameInit>().OnChengeColor(Color.red);
                    }
                }
                
                
            }
           
        }
        // Shows the selected object's map coordinates; local x -20.5 and z 10 display as (
        // 130,160.5 ).
        if (nowObj != null)
        {
            text.text = "( " + (nowObj.transform.localPosition.x + 150.5f) + "," + (nowObj.transform.localPosition.z + 150.5f) + " )";
        }
        //如果鼠标左键按下
        if (Input.GetMouseButtonDown(0)) { 
            // Ignores presses over UI and while OperatingButton reports the pointer over an item
            // or terrain entry; the finger id comes from the first touch.
            if (!EventSystem.current.IsPointerOverGameObject((Input.GetTouch(0).fingerId)) && !OperatingButton.Instance.isItemEnter && !OperatingButton.Instance.isTerrainEnter)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit))
                {
                    // In edit mode a press counts only if it hits the edited object; that starts a
                    // drag and records its height above the terrain in cha.
                    if (isDownLongPrass)
                    {
                        if (hit.collider.gameObject == nowObj)
                        {
                            cha = nowObj.transform.position.y - terrain.SampleHeight(nowObj.transform.position);
                            istuodong = true;
                        }
                    }
                    else
                    {
                        // Outside edit mode a press is classified in order: edit handle,
                        // selectable object (anything with NameInit except colliders named Rotate
                        // or Wan), or empty ground.
                        if (hit.collider.GetComponent<LE_LevelEditor.Core.LE_ObjectEditHandleCollider>() != null)
                        {
                            isJianTou = true;
                        }
                        else if (hit.collider.GetComponent<NameInit>() != null && hit.collider.name != "Rotate" && hit.collider.name != "Wan" && !isDownLongPrass)
                        {
                            // Selection is blocked while OperatingButton.isPlay or the camera's
                            // isWan or isrotate flag is set.
                            if (!OperatingButton.Instance.isPlay && !crontroller.isWan && !crontroller.isrotate)
                            {
                                // A different object becomes nowObj and the old one moves to
                                // lastObj (kept unchanged when nothing was selected), both
                                // mirrored into GoodStat; pressing the current object sets isDown
                                // instead, which JudgeTime uses to choose ChangAnGood(1).
                                if (nowObj != hit.collider.gameObject)
                                {
                                    if (nowObj != null)
                                    {
                                        lastObj = nowObj;
                                    }
                                    GoodStat.Instance.last = lastObj;
                                    nowObj = hit.collider.gameObject;
                                    GoodStat.Instance.now = nowObj;
                                    EnterClick();
                                }
                                else if (nowObj == hit.collider.gameObject)
                                {
                                    isDown = true;
                                    EnterClick();
                                }
                            }
                        }
                        else if (hit.collider.GetComponent<NameInit>() == null && hit.collider.GetComponent<LE_LevelEditor.Core.LE_ObjectEditHandleCollider>() == null && hit.collider.name != "Rotate" && hit.collider.name != "Wan" && isDownClick)
                        {
                            isexit = true;
                        }
                    }
                }
            }
        }
        //松开左键
        if (Input.GetMouseButtonUp(0))
        {
            // Any release cancels the long-press progress display.
            image.fillAmount = 0;
            // Commits a drag through MoveObject using the last snapped vet3; cameras skip this
            // call and keep the position set during the drag.
            if (istuodong)
            {
                float lastCovers, lastOcquppy;
                if (nowObj.GetComponent<NameInit>().objType != ObjType.Camera)
                {
                    bool result = mapController.MoveObject(nowObj.transform, vet3, objectMapController.objMapPosIndicate, objType, generalCategory, out vet3, out lastOcquppy, out lastCovers);
                }
                controllercamera.isTuo = false;
                istuodong = false;
            }
            // A normal release runs ExitClick for tap handling; after a press on empty ground it
            // deselects instead, unless isDownMove is set.
            if (!isexit)
            {
                ExitClick();
            }
            else
            {
                if (!isDownMove)
                {
                    // Falls back to lastObj when nothing is current; judge true also hides the
                    // object's active marker.
                    ExitSelect(nowObj != null ? nowObj : lastObj, true,false);
                }
                isexit = false;
                isDownMouse = false;
                isDownMove = false;
            }
        }
        EditModlPoint();
    }
    /// <summary>
    /// The long-press timer advances on the fixed step, so its fill speed follows fixed steps
    /// rather than rendered frames.
    /// </summary>
    void FixedUpdate()
    {
        JudgeTime();

    }
    /// <summary>
    /// 实时检测 物体位置信息
    /// </summary>
    public void EditModlPoint()
    {
        // While in edit mode, caches the edited object's BoxCollider the first time and reads its
        // x size.
        if (isDownLongPrass)
        {
            if (now_Collider == null)
            {
                now_Collider = nowObj.GetComponent<BoxCollider>();
            }
            float x = now_Collider.size.x;
        }
    }

    /// <summary>
    /// 进入点击时候
    /// </summary>
    public void EnterClick()
    {
        // Marks that a press landed on a selectable object; JudgeTime times only presses with this
        // set, and ExitClick clears it.
        isDownMouse = true;
    }
    /// <summary>
    /// 离开点击时候
    /// </summary>
    public void ExitClick()
    {
        // A release counts as a tap only if the press was on an object, did not move and did not
        // reach edit mode; ClickGood then applies the selection.
        timer = 0;
        if (!isDownLongPrass && !isDownMove && isDownMouse)
        {
            ClickGood(nowObj, lastObj, true);
        }
        // isDown is cleared on release outside edit mode so the next press starts fresh; in edit
        // mode it is kept for OnClickFalse to read.
        if (!isDownLongPrass && isDown)
        {
            isDown = false;
        }
        isDownMouse = false;
        isDownMove = false;

    }
    /// <summary>
    /// 判断进入点击时候 计时器
    /// </summary>
    public void JudgeTime()
    {
        // A second finger cancels the timer and the fill, so pinch gestures never enter edit mode.
        if (Input.touchCount >= 2)
        {
            timer = 0;
            image.fillAmount = 0;
            return;
        }
        // This branch handles presses on an object that is not the current selection, the next one
        // presses on the current one (isDown); both need the finger to stay within 15 pixels per
        // axis per step.
        if (isDownMouse && !isDownMove && !isDownLongPrass && !isDown)
        {
            if (Mathf.Abs(Input.GetTouch(0).deltaPosition.x) < 15 && Mathf.Abs(Input.GetTouch(0).deltaPosition.y) < 15)
            {
                // Nothing advances while the stop object is shown.
                if (!stop.activeSelf)
                {
                    image.transform.position = Input.mousePosition + new Vector3(0, 200, 0);
                    timer += Time.deltaTime;
                    // Once the timer passes 0.2 the fill grows 0.03 per step; 33 steps give 0.99,
                    // so the 34th reaches 1.02 and calls ChangAnGood(0). The image sits 200 pixels
                    // above the pointer.
                    if (timer >= 0.2f && !stop.activeSelf)
                    {
                        image.fillAmount += 0.03f;
                        if (image.fillAmount >= 1)
                        {
                            image.fillAmount = 0;
                            ChangAnGood(0);
                        }
                    }
                }
            }
            else
            {
                // Moving more than 15 pixels turns the press into a pan: the fill resets, nowObj
                // is cleared and isDownMove stops further timing until release.
                image.fillAmount = 0;
                nowObj = null;
                isDownMove = true;
                timer = 0;
            }
        }

        if (isDownMouse && !isDownMove && !isDownLongPrass && isDown)
        {
            if (Mathf.Abs(Input.GetTouch(0).deltaPosition.x) < 15 && Mathf.Abs(Input.GetTouch(0).deltaPosition.y) < 15)
            {
                if (!stop.activeSelf)
                {
                    // Same timing for a press on the already selected object, with the image 150
                    // pixels up and ChangAnGood(1) at the end; moving here keeps nowObj.
                    image.transform.position = Input.mousePosition + new Vector3(0, 150, 0);
                    timer += Time.deltaTime;
                    if (timer >= 0.2f)
                    {
                        image.fillAmount += 0.03f;
                        if (image.fillAmount >= 1)
                        {
                            image.fillAmount = 0;
                            ChangAnGood(1);
                        }
                    }
                }
            }
            else
            {
                image.fillAmount = 0;
                isDownMove = true;
                timer = 0;
            }
        }
    }

    /// <summary>
    /// 离开选中的物品 (同点空地)
    /// </summary>
    public void ExitSelect(GameObject obj)
    {
        // Shorthand for a full deselect that also hides the object's active marker.
        ExitSelect(obj, true, false);
    }
    /// <summary>
    /// 离开选中的物品
    /// </summary>
    public void ExitSelect(GameObject obj, bool judge,bool DLong)
    {
        // StartCoroutine runs ExitSelectIE up to its first yield at once, so all deselect work
        // finishes before this call returns.
        StartCoroutine(ExitSelectIE(obj, judge, DLong));
    }

    public IEnumerator ExitSelectIE(GameObject obj, bool judge, bool DLong)                                //协程
    {
        // Does nothing in edit mode; ChangAnGood calls it before raising isDownLongPrass, so its
        // Blockly exit still runs. With DLong true that Blockly exit is the only effect.
        if (!isDownLongPrass)
        {
            if (obj != null  &&  obj.GetComponent<Blockly>())
            {
                obj.GetComponent<Blockly>().ExitSelect();
            }
            if (!DLong)
            {
                text.text = "( " + 0 + "," + 0 + " )";
                // Both branches clear the selection, record obj as lastObj in GoodStat and remove
                // its material; judge also hides the NameInit BG active marker. obj must be
                // non-null here.
                if (judge)
                {

                    if (obj.CompareTag("Trigger"))
                    {
                        attributeController.OnDeActibeFather(obj);
                    }
                    isDownClick = false;
                    lastObj = obj;
                    nowObj = null;
                    GoodStat.Instance.now = null;
                    GoodStat.Instance.last = lastObj;
                    GoodStat.Instance.DeleteMaterial(lastObj);
                    lastObj.GetComponent<NameInit>().BG.active.gameObject.SetActive(false);
                }
                else
                {
                    if (obj.CompareTag("Trigger"))
                    {
                        attributeController.OnDeActibeFather(obj);
                    }
                    print("图片取消选中");
                    isDownClick = false;
                    lastObj = obj;
                    nowObj = null;
                    GoodStat.Instance.now = null;
                    GoodStat.Instance.last = lastObj;
                    GoodStat.Instance.DeleteMaterial(lastObj);
                }
                // lastObj is then replaced by the BlocklyTarget object, while
                // GoodStat.Instance.last keeps obj.
                lastObj = nullBlockly.gameObject;
                nullBlockly.ShowBox();
            }
        }
        yield return null;
    }
    /// <summary>
    /// 图标选中
    /// </summary>
    /// <param name="now">Now.</param>
    /// <param name="last">Last.</param>
    /// <param name="judge">If set to <c>true</c> judge.</param>
    public void ClickGood(GameObject now, GameObject last, bool judge)
    {

        // With judge true the path depends on isDownClick: with a standing selection it switches
        // from last to now, otherwise now becomes the first selection; presses on the current
        // object (isDown) or in edit mode change nothing.
        if (judge)
        {
            if (isDownClick && !isDownLongPrass && !isDown)
            {
                // These helpers read the lastObj and nowObj fields, not the parameters; ExitClick
                // passes those same fields.
                BlocklyExitSelect();
                BlocklyStartSelect();
                // Moves the highlight from last to now: GoodStat material and mode and the active
                // marker are removed from last and added to now, and Trigger parents follow.
                if (last != null && now != null)
                {
                    bottomCom.newObj = now.GetComponent<NameInit>().BG.gameObject;
                    
                    GoodStat.Instance.DeleteMaterial(last);
                    GoodStat.Instance.DeleteMode(last, false);
                    GoodStat.Instance.CreatMaterial(now);
                    last.GetComponent<NameInit>().BG.active.gameObject.SetActive(false);
                    if (last.CompareTag("Trigger"))
                    {
                        attributeController.OnDeActibeFather(last);
                    }
                    now.GetComponent<NameInit>().BG.active.gameObject.SetActive(true);
                    if (now.CompareTag("Trigger"))
                    {
                        attributeController.OnActiveFather(now);
                        // Selecting a Trigger while the bottom UI is open calls @return.Button().
                        if (buttomUI.activeSelf)
                        {
                            @return.Button();
                        }
                    }
                }
            }
            else if (!isDownClick && !isDownLongPrass && !isDown && now != null)
            {
                bottomCom.newObj = now.GetComponent<NameInit>().BG.gameObject;
                BlocklyExitSelect();
                BlocklyStartSelect();
                isDownClick = true;
                
                GoodStat.Instance.CreatMaterial(now);
                now.GetComponent<NameInit>().BG.active.gameObject.SetActive(true);
                if (now.CompareTag("Trigger"))
                {
                    attributeController.OnActiveFather(now);
                    if (buttomUI.activeSelf)
                    {
                        @return.Button();
                    }
                }
            }
        }
        else
        {
            // judge false selects now directly, sets nowObj itself and deselects nothing.
            print("图标选中");
            nowObj = now;
            BlocklyStartSelect();
            isDownClick = true;
            
            if (now != null)
            {
                if (now.CompareTag("Trigger"))
                {
                    attributeController.OnActiveFather(now);
                }
                GoodStat.Instance.CreatMaterial(now);
            }
        }
        // Each path ends by passing this object's parent and the current nowObj to moveTheCamera,
        // so nowObj must be set at this point.
        moveTheCamera.RecvMessage(transform.parent, nowObj.transform);
    }
    /// <summary>
    /// 语言模块-物体选择后调用（图标高亮）
    /// </summary>
    private void BlocklyStartSelect()
    {
        if (nowObj != null && nowObj.GetComponent<Blockly>())
        {
            nowObj.GetComponent<Blockly>().StartSelect();
        }
    }
    /// <summary>
    /// 语言模块-物体取消选择后调用（图标取消高亮）
    /// </summary>
    private void BlocklyExitSelect()
    {
        if (lastObj != null && lastObj.GetComponent<Blockly>())
        {
            lastObj.GetComponent<Blockly>().ExitSelect();
        }
    }
    /// <summary>
    /// 改变物品
    /// </summary>
    /// <param name="a">0长按物品1-短按物品,-1的状态</param>
    public void ChangAnGood(int a)
    {
        // -1 skips entering edit mode and only changes the side UI; 0 and 1, both from JudgeTime,
        // enter edit mode for nowObj in the same way.
        if (a != -1)
        {
            // Releases the previous object's Blockly highlight; DLong true leaves the rest of the
            // selection state alone.
            if (lastObj != null)
            {
                ExitSelect(lastObj, true, true);
            }
            objType = nowObj.GetComponent<NameInit>().objType;
            // For cameras the map controller, category and zoom snapshot are not refreshed and
            // keep earlier values.
            if (objType!=ObjType.Camera)
            {
                objectMapController = nowObj.GetComponent<ObjectMapController>();
                generalCategory = nowObj.GetComponent<NameInit>().generalCategory;
                beishu = objectMapController.zoomingSize;
            }
            now_Collider = nowObj.GetComponent<BoxCollider>();
            TerrainGrid_Big.SetActive(true);
            timer = 0;
            // This step checks the _type string, while the layer switch below checks the tag; both
            // leave Trigger objects out.
            if (nowObj.GetComponent<NameInit>()._type != "Trigger")
            {
                nowObj.GetComponent<NameInit>().OnChengeColor(Color.green);
                nowObj.GetComponent<NameInit>().OnShowGoodSize();
                nowObj.GetComponent<NameInit>().ChangeGoodSize();
            }

            if (!nowObj.CompareTag("Trigger"))
            {
                print(nowObj.tag);
                // Layer 13 is outside the drag raycast mask, so the drag ray passes the object and
                // hits the surface below; OnClickFalse puts it on layer 9.
                nowObj.layer = 13;
            }

            // Snapshot for OnQuXiao, and for OnQueDing when the placement ends red.
            startPos = nowObj.transform.position;
            startRot = nowObj.transform.rotation;
            startScl = nowObj.transform.localScale;
            length = nowObj.GetComponent<BoxCollider>().size.y * transform.lossyScale.y;
            isDownLongPrass = true;
            // The buttons are anchored at the screen point 5 world units below the object's pivot.
            worldPoint = nowObj.transform.position + new Vector3(0, -5, 0);
            scenePoint = Camera.main.WorldToScreenPoint(worldPoint);

            quedingquxiao.transform.position = scenePoint;
            // Each type opens its own panel: Trigger gets the trigger editor with the object
            // assigned, Camera the camera editor, anything else the general editMode.
            if (nowObj.GetComponent<NameInit>().objType == ObjType.Trigger)
            {
                istrigger = true;
                editModeTrigger.SetActive(true);
                editModeTrigger.GetComponent<TriggerController>().nowObject = nowObj;
            }
            else if (nowObj.GetComponent<NameInit>().objType == ObjType.Camera)
            {
                istrigger = false;
                editModeCamera.SetActive(true);
                editModeCamera.transform.parent.GetComponent<BackGroundForCamera>().nowObj = nowObj;
            }
            else
            {
                istrigger = false;

                editMode.SetActive(true);
            }
        }
        // TerrainGrid_Big is shown on every call, including -1.
        TerrainGrid_Big.SetActive(true);
        //右侧UI状态
        if (buttomUI.activeSelf)
        {
            // isjimu records whether the bottom UI was closed at entry; OnClickFalse calls
            // jimu.OnClick() on exit only when it was open, after @return.Button() here.
            isjimu = false;
            @return.Button();
            zhinanzhen.SetActive(false);
            diqiu.SetActive(false);
            diqiucontroller.SetActive(false);
            rightUI.SetActive(false);
           
        }
        else
        {
            isjimu = true;
            zhinanzhen.SetActive(false);
            diqiu.SetActive(false);
            diqiucontroller.SetActive(false);
            rightUI.SetActive(false);
        }
    }

    /// <summary>
    /// 旋转键方法(误删)
    /// </summary>
    /// <param name="div">Div.</param>
    public void OnClickXuanZhuan(string div)
    {
        // S rotates toward Vector2.right and N toward Vector2.left through the object's
        // ObjectMapController; any other string does nothing, and the returned flag is only
        // printed.
        if (div == "S")
        {
            print("进入顺时针的旋转");
            bool result = nowObj.GetComponent<ObjectMapController>().RotateDirect(Vector2.right);
            print("顺时针缩放" + result);
        }
        if (div == "N")
        {
            print("进入逆时针的旋转");
            bool result = nowObj.GetComponent<ObjectMapController>().RotateDirect(Vector2.left);
            print("逆时针的旋转" + result);
        }
    }
    /// <summary>
    /// 缩放键方法(误删)
    /// </summary>
    /// <param name="div">Div.</param>
    public void OnClickSuoFang(string div)
    {
        // D enlarges and X shrinks through the ObjectMapController; any other string does nothing.
        if (div == "D")
        {
            print("进入放大");
            nowObj.GetComponent<ObjectMapController>().Amplify();
            print("放大");
        }
        if (div == "X")
        {
            print("进入缩小");
            nowObj.GetComponent<ObjectMapController>().Reduce();
            print("缩小");
        }
    }
    /// <summary>
    /// 显示按键方法(误删)
    /// </summary>
    public void OnClickXianShi()
    {
        // Shows the object through its BG, hides the size display, then leaves edit mode without
        // deleting.
        nowObj.GetComponent<NameInit>().BG.ShowObj();
        nowObj.GetComponent<NameInit>().OnHideGoodSize();
        OnClickFalse(false);
    }
    /// <summary>
    /// 删除按键(误删)
    /// </summary>
    public void OnClickShanChu()
    {
        // Leaves edit mode and deletes the object through its BG.
        OnClickFalse(true);
    }
    /// <summary>
    /// 上二个接近的删除(误删)
    /// </summary>
    public void OnClickFalseDelete()
    {
    }
    /// <summary>
    /// 以下逻辑你们都不要动（误删）
    /// 以防遗漏.
    /// </summary>
    /// <param name="istrue">误删游戏对象判断.</param>
    public void OnClickFalse(bool istrue)
    {
        // Leaving edit mode without deleting a Trigger re-registers it on the map. Its old entry
        // and ObjectMapController are removed, and it is added at its position shifted by +150
        // with twice the rounded-up bounds size, so 2.3 by 1.0 becomes 6 by 2.
        if (nowObj.CompareTag("Trigger") && !istrue)
        {
            mapController.RemoveObject(nowObj.transform);
            Destroy(nowObj.GetComponent<ObjectMapController>());
            Vector3 lastCovers, size = nowObj.GetComponent<BoxCollider>().bounds.size;
            print(size);
            float lastOcquppy, lastCoverRate;
            mapController.AddObject(nowObj.transform, nowObj.transform.position + new Vector3(150, 0, 150), (int)Mathf.Ceil(size.x)*2, (int)Mathf.Ceil(size.z) * 2,
                nowObj.GetComponent<NameInit>().objType,nowObj.GetComponent<NameInit>().generalCategory ,out lastCovers , out lastOcquppy, out lastCoverRate);
        }
        right.SetActive(false);

        // Closes the grid and resets the small terrain grid with an update at the origin.
        wangge.CloseWangGe();
        float covers, ocquppy;
        TerrainGrid_Small.UpdateGrid(new Vector3(0, 0, 0), 0, 0, 1, 0.1f,objType,out covers,out ocquppy,out c);
        // Moves the object from the edit layer 13 to layer 9.
        nowObj.layer = 9;
        // Both branches restore the right bar, globe and compass; the non-jimu branch also calls
        // jimu.OnClick() for the bottom UI state stored by ChangAnGood.
        if (isjimu)
        {
            rightUI.SetActive(true);
            zhinanzhen.SetActive(true);
            diqiu.SetActive(true);
            diqiucontroller.SetActive(true);
        }
        if (!isjimu)
        {
            rightUI.SetActive(true);
            print("feijimu");
            diqiu.SetActive(true);
            diqiucontroller.SetActive(true);
            zhinanzhen.SetActive(true);            
            jimu.OnClick();
        }
        // Selection after exit: with no standing selection the object becomes lastObj. With one
        // and isDown false, nowObj is set back to lastObj. With isDown true the object stays
        // selected unless deleted. Deletion goes through whichever field still points at the
        // object.
        if (!isDownClick)
        {
            lastObj = nowObj;
            nowObj = null;
            if (istrue)
            {

                lastObj.GetComponent<NameInit>().BG.DeleteObj();

            }
        }
        else
        {
            if (!isDown)
            {
                if (istrue)
                {

                    nowObj.GetComponent<NameInit>().BG.DeleteObj();

                }
                nowObj = lastObj;
            }
            else
            {
                if (istrue)
                {

                    nowObj.GetComponent<NameInit>().BG.DeleteObj();

                    isDownClick = false;
                    nowObj = null;
                }
            }
        }

        // All editors close and edit mode ends; lastObj is reset to the BlocklyTarget object last,
        // overwriting any value set above.
        isDown = false;
        editModeTrigger.GetComponent<TriggerController>().OnClickSize("Close");
        editModeTrigger.SetActive(false);
        editMode.SetActive(false);
        editModeCamera.SetActive(false);
        isDownLongPrass = false;
        lastObj = nullBlockly.gameObject;
    }

    /// <summary>
    /// 误删.
    /// </summary>
    public void OnQueDing()
    {
        // A red tint at confirm restores the snapshot and resets the color; then a selected object
        // returns to white and an unselected one hides its size display.
        if (nowObj.GetComponent<NameInit>().nowColor == Color.red)
        {
            nowObj.transform.position = startPos;
            nowObj.transform.rotation = startRot;
            nowObj.transform.localScale = startScl;
            nowObj.GetComponent<NameInit>().InItColor();
        }
        if (isDownClick)
        {
            nowObj.GetComponent<NameInit>().OnChengeColor(Color.white);
        }
        else
        {
            nowObj.GetComponent<NameInit>().OnHideGoodSize();

        }
        OnClickFalse(false);
    }
    /// <summary>
    /// 误删.
    /// </summary>
    public void OnQuXiao()
    {
        // Always rolls back to the snapshot taken in ChangAnGood.
        nowObj.transform.position = startPos;
        nowObj.transform.rotation = startRot;
        nowObj.transform.localScale = startScl;

        if (isDownClick)
        {
            nowObj.GetComponent<NameInit>().OnChengeColor(Color.white);
        }
        else
        {
            nowObj.GetComponent<NameInit>().OnHideGoodSize();
            nowObj.GetComponent<NameInit>().InItColor();
        }
        
        // Re-registers the restored object with a footprint of collider size times local scale,
        // truncated and then doubled: size 1.5 at scale 2 gives 6. OnClickFalse differs here by
        // rounding world bounds up.
        mapController.RemoveObject(nowObj.transform);
        Destroy(nowObj.GetComponent<ObjectMapController>());

        Vector3 lastCover, size = nowObj.GetComponent<BoxCollider>().size;
        float lastOcquppy, lastCoverRate;
        mapController.AddObject(nowObj.transform, nowObj.transform.position + new Vector3(150, 0, 150), (int)(size.x* nowObj.transform.localScale.x) * 2,(int)(size.z* nowObj.transform.localScale.z) * 2,
                nowObj.GetComponent<NameInit>().objType,nowObj.GetComponent<NameInit>().generalCategory, out lastCover,out lastOcquppy, out lastCoverRate);

        // ExitEnd runs 0.1 seconds later, after the Destroy above, which Unity applies at the end
        // of the frame.
        Invoke("ExitEnd", 0.1f);
    }
    /// <summary>
    /// 退出结束.
    /// </summary>
    private void ExitEnd()
    {
        // Puts back the zoomingSize captured in ChangAnGood on the ObjectMapController present at
        // this point, then leaves edit mode.
        nowObj.GetComponent<ObjectMapController>().zoomingSize = beishu;
        OnClickFalse(false);
    }

    public void OnClickChangeName()
    {
        // Swaps the edit panel for the rename panel and passes the object and both panels to
        // ChangeName.Init.
        editMode.SetActive(false);
        changeNameBG.SetActive(true);
        changeNameBG.GetComponent<ChangeName>().Init(nowObj, editMode, changeNameBG);
    }
}
