/*
 * Runs the scene-editor UI: button handlers set PanelState and the prefab in goods, and Update
 * reads both each frame to place objects under the pointer or to pick the object to edit.
 * GetLastButton keeps the highlighted button in selectButton, and pressing that same button again
 * clears it and switches the level editor to object-edit state. IntoVR toggles the UI camera, aim,
 * main camera, shelter and GvrMain objects together, and ExitVR calls it again to flip them back
 * or quits when not in VR. The refreshPosition event lets other scripts react to a mouse release
 * while idle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LCVR;
using LE_LevelEditor.UI;
using UnityEngine.EventSystems;
using LE_LevelEditor.Core;
using DG.Tweening;

/// <summary>
/// Callback type for refreshPosition, raised by Update on a left mouse release while PanelState is
/// 0 and VR is off.
/// </summary>
public delegate void RefreshPosition();

public class UiManager : MonoBehaviour
{
    public LE_GUIInterface le_GUIinterface;

    public GameObject[] rightPanel;

    /// <summary>
    /// Prefab placed by Update; its tag decides which placement rule applies.
    /// </summary>
    public static GameObject goods;

    /// <summary>
    /// While true, Update skips drag placement.
    /// </summary>
    public static bool isUiMode;

    public GameObject aim;

    public Button[] texture;

    /// <summary>
    /// Prefabs indexed in step with the Goods highlight objects, so GoodsPanel(i) uses both at
    /// index i; CityObj and CityGoods pair the same way.
    /// </summary>
    public GameObject[] GoodsObj;
    public GameObject[] Operation;
    public GameObject[] Goods;
    public GameObject[] Transform;

    public GameObject[] CityGoods;
    public GameObject[] CityObj;

    public GameObject[] Theme;

    public GameObject Shelter;

    public bool select = true; //判断与上一次选择是否相同

    private GameObject gvrMain, UICamera;

    private bool isVR;

    /// <summary>
    /// Update acts only on 0 (release event), 1 (placement) and 4 (picking); RightPanel,
    /// OperationPanel, GoodsPanel, CityPanel, GoodTransform and GetLastButton all write it.
    /// </summary>
    private int PanelState; //0代表空闲状态；1代表创建物品状态，为无放置状态清空；2代表削弱界面；3代表物品修改界面；……

    public Button delect;

    private Button lastButton;

    private Ray ray;
    private RaycastHit hit;

    public GameObject camMain;

    [HideInInspector]
    public GameObject InitiaPoint;

    // 限制创建动物数量
    private int animalCount;

    private static UiManager instance = null;

    public static UiManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<UiManager>();
            return instance;
        }
    }

    public event RefreshPosition refreshPosition;
    void Start()
    {
        // Objects are looked up by name, so the scene must contain "UI Camera" and "GvrMain"; the
        // VR rig starts hidden.
        UICamera = GameObject.Find("UI Camera");
        gvrMain = GameObject.Find("GvrMain");
        gvrMain.SetActive(false);
        aim.SetActive(false);
        goods = GoodsObj[6]; //初始选择GoodsObj集合中第七个元素为默认选中放置物体
        selectButton = Operation[0]; //当前默认选中的按钮为Operation集合中第一个按钮
    }

    void Update()
    {
        // Listeners get the release event only in idle state 0 and outside VR.
        if (PanelState == 0 && Input.GetMouseButtonUp(0))
        {
            if (refreshPosition != null)
            {
                if (!isVR)
                {
                    refreshPosition.Invoke();
                }
            }
        }
        
        //拖尾放置
        if (Input.GetMouseButton(0) && Input.touchCount <= 1 && !isVR && !CameraMove.isRotate && !isUiMode)
        {
            // Runs every frame the button is held with at most one touch, outside VR, while the
            // camera is not rotating and UI mode is off, so dragging lays down a trail of objects.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            bool isCollider = Physics.Raycast(ray, out hit);
            // A pointer over UI blocks both placement and picking.
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                if (isCollider)
                {
                    // Hitting an object named Shelter or Rotate ends Update for this frame, which
                    // also skips the Escape check below.
                    if (hit.collider.name == "Shelter" || hit.collider.name == "Rotate")
                        return;
                }
                //选中创建物体状态
                if (PanelState == 1)
                {
                    // Each placed object gets a random yaw from 0 to 359 degrees.
                    Quaternion quat = Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0));
                    switch (goods.tag)
                    {
                        case "Animal":
                            print(1);
                            if (animalCount < 20 && isCollider && hit.collider.tag == "Terrain")  // 释放对象超过20个以后 不可以再放置动物
                            {
                                print(1);
                                // Animals are placed only when the first hit is tagged Terrain and
                                // fewer than 20 have been placed.
                                Instantiate(goods, hit.point, quat);
                                animalCount = animalCount + 1;
                            }
                            break;
                        case "Audio":
                            RaycastHit[] hits;
                            // Audio uses every hit along the ray, placing one copy at each Terrain
                            // surface crossed, 1.5 units below the hit point.
                            hits = Physics.RaycastAll(ray);
                            for (int i = 0;i<hits.Length;i++)
                            {
                                if (hits[i].collider.tag == "Terrain")
                                {
                                    print(1);
                                    Instantiate(goods, hits[i].point - Vector3.up * 1.5f, quat);
                                }
                            }
                            break;
                        case "City":
                            // City pieces are placed only on the frame of the press, not while
                            // dragging, at Terrain hits flattened to y = 0 and without rotation.
                            if (Input.GetMouseButtonDown(0))
                            {
                                hits = Physics.RaycastAll(ray);
                                for (int i = 0; i < hits.Length; i++)
                                {
                                    if (hits[i].collider.tag == "Terrain")
                                    {
                                        Vector3 pos = new Vector3(hits[i].point.x, 0, hits[i].point.z);
                                        Instantiate(goods, pos, Quaternion.identity);
                                    }
                                }
                               
                            }
                            break;
                        case "City_Floor":
                            if (Input.GetMouseButtonDown(0))
                            {
                                Ray floorRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                                RaycastHit floorHit;

                                if (Physics.Raycast(floorRay, out floorHit) && floorHit.collider.tag == "Terrain")
                                {
                                    print(1);
                                    // Floor tiles take their position from a CityFloorPos built on
                                    // the hit point.
                                    CityFloorPos exactPos = new CityFloorPos(floorHit.point);

                                    Vector3 pos = new Vector3(floorHit.point.x, 0, floorHit.point.z);
                                    
                                    Instantiate(goods, exactPos.pos, Quaternion.identity);
                                }
                            }
                          
                            break;
                        // Points may land on Terrain, City or City_Floor surfaces.
                        case "Point":
                            if (isCollider)
                            {
                                if (hit.collider.tag == "Terrain" || hit.collider.tag == "City" || hit.collider.tag == "City_Floor")
                                {
                                    print(1);
                                    // Only one InitialPoint is kept: an existing
                                    // Other/InitialPoint is moved rather than copied, and return
                                    // then ends Update for this frame.
                                    if (goods.name == "InitialPoint")
                                    {
                                        InitiaPoint = GameObject.Find("Other/InitialPoint");
                                        if (InitiaPoint == null)
                                        {
                                            InitiaPoint = Instantiate(goods, hit.point - Vector3.up * 1.5f, quat);
                                        }
                                        else
                                        {
                                            InitiaPoint.transform.position = hit.point - Vector3.up * 1.5f;
                                        }
                                        return;
                                    }
                                    Instantiate(goods, hit.point - Vector3.up * 1.5f, quat);
                                }
                            }
                            break;
                        default:
                            // Any other tag places on Terrain or Plane, sunk 1.5 units below the
                            // hit like most types.
                            if (isCollider && (hit.collider.tag == "Terrain" || hit.collider.tag == "Plane"))
                            {
                                print(1);
                                Instantiate(goods, hit.point - Vector3.up * 1.5f, quat);
                            }
                            break;
                    }
                }
                //选中某个物体状态
                if (PanelState == 4)
                {
                    // Picking keeps the last clicked LE_Object in selectObject, which ObjectDelete
                    // reads to adjust the animal count.
                    if (isCollider)
                    {
                        if (hit.collider.GetComponent<LE_Object>())
                        {
                            selectObject = hit.collider.gameObject;
                        }
                    }
                }
            }
        }

        //非VR模式下按返回键返回
        if (Input.GetKeyDown(KeyCode.Escape) && !isVR)
        {
            // Escape outside VR loads scene build index 1.
            SceneManager.LoadScene(1);
        }
    }

    /// <summary>
    /// 进出VR
    /// </summary>
    public void IntoVR()
    {
        //增加了进入VR状态后隐藏所有UI页面的功能
        Shelter.SetActive(!Shelter.activeSelf);
        // Each object is toggled rather than set, so a second call restores the previous layout;
        // ExitVR relies on this.
        UICamera.SetActive(!UICamera.activeSelf);
        aim.SetActive(!aim.activeSelf);
        camMain.SetActive(!camMain.activeSelf);
        // isVR becomes true even on the restoring call; ExitVR clears it afterwards.
        isVR = true;
        gvrMain.SetActive(!gvrMain.activeSelf);

        le_GUIinterface.OnEditModeBtn(2); //进入VR模式时恢复默认编辑模式为block，不能为play
        RightPanel(4); //进入VR模式时将右侧场景操作条切换到修改状态
        if (selectButton != null)
            selectButton.SetActive(false);
    }

    /// <summary>
    /// 退出VR
    /// </summary>
    public void ExitVR()
    {
        if (isVR)
        {
            // After flipping everything back, passing selectButton to GetLastButton takes its
            // same-button branch, which clears the highlight and switches to object-edit state 4.
            IntoVR();
            GetLastButton(selectButton); //退出VR模式时将右侧操作条切换到之前状态
        }
        else
        {
            // Outside VR this back action quits the application.
            Application.Quit();
        }
        isVR = false;
    }

    /// <summary>
    /// 右侧场景操作面板切换
    /// </summary>
    /// <param name="i"> 面板类型码
    /// 0 创建物体面板
    /// 1 重置面板
    /// 2 削弱面板
    /// 3 额外重置面板
    /// 4 修改面板 </param>
    public void RightPanel(int i)
    {
        // The panel code doubles as PanelState, so code 4 turns on picking in Update; codes 3 and
        // 4 change no panel.
        PanelState = i;
        switch (i)
        {
            case 2:
                if (selectButton != null)
                    selectButton.SetActive(false);
                selectButton = rightPanel[2];
                rightPanel[2].SetActive(true);
                break;
            case 3:
                break;
            case 4:
                break;
            default:
                // Codes 0 and 1 (and any other) hide every right panel and show rightPanel[i], so
                // i must be within the array.
                for (int j = 0; j < rightPanel.Length; j++) rightPanel[j].SetActive(false);
                rightPanel[i].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 左侧操作面板切换
    /// </summary>
    /// <param name="i">0 物品 1 transform旋转缩放平移 2 简易重置 </param>
    public void OperationPanel(int i)
    {
        // Resets to idle before GetLastButton, which moves to state 4 if the same button is
        // pressed twice.
        PanelState = 0;
        GetLastButton(Operation[i]);
    }
    private int lastTheme;

    public void GoodInit()
    {
        // Reapplies the last chosen theme, which also reselects that theme's first item.
        ThemeSelect(lastTheme);
    }

    /// <summary>
    /// 选择不同场景
    /// </summary>
    /// <param name="i">0 小言的家 1 大城市</param>
    public void ThemeSelect(int i)
    {
        // All themes are hidden first; an unknown index leaves them all hidden and lastTheme
        // unchanged.
        for (int j = 0; j < Theme.Length; j++) Theme[j].SetActive(false);
        switch (i)
        {
            case 0:
                Theme[0].SetActive(true);
                // Scrolls the theme's item list back to the top.
                Theme[0].GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1f;
                // Theme 0 selects GoodsObj[6], the same prefab Start picks.
                GoodsPanel(6);
                lastTheme = 0;
                break;
            case 1:
                Theme[1].SetActive(true);
                Theme[1].GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1f;
                CityPanel(0);
                lastTheme = 1;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 选中小场景操作状态，放置GoodsObj集合中对应的物体
    /// </summary>
    /// <param name="i"></param>
    public void GoodsPanel(int i) //可以创建某个物体
    {
        // Puts placement into state 1 with prefab i; pressing the same item again makes
        // GetLastButton switch to state 4.
        le_GUIinterface.OnEditModeBtn(2);
        PanelState = 1;
        goods = GoodsObj[i];
        GetLastButton(Goods[i]);
    }

    /// <summary>
    /// 选中大城市操作状态，放置CityObj集合中对应的物体
    /// </summary>
    /// <param name="i"></param>
    public void CityPanel(int i)
    {
        le_GUIinterface.OnEditModeBtn(2);
        PanelState = 1;
        goods = CityObj[i];
        GetLastButton(CityGoods[i]);
    }

    /// <summary>
    /// 选择编辑物体状态
    /// </summary>
    /// <param name="i"></param>
    public void GoodTransform(int i) //可以编辑当前物体
    {
        // Every edit-tool highlight is hidden first; if i was already selected, GetLastButton sees
        // the match and leaves it off.
        PanelState = 4;
        for (int j = 0; j < Transform.Length; j++) Transform[j].SetActive(false);
        GetLastButton(Transform[i]);
    }

    /// <summary>
    /// Currently highlighted button object, or null when none; set by GetLastButton and by
    /// RightPanel(2).
    /// </summary>
    private GameObject selectButton;

    /// <summary>
    /// Last LE_Object hit while picking, used by ObjectDelete to tell whether an animal is being
    /// removed.
    /// </summary>
    private GameObject selectObject;

    /// <summary>
    /// 是与上一个按钮相同，则置为未选中状态，否则为被选中状态
    /// </summary>
    /// <param name="go">现选择的按钮</param>
    private void GetLastButton(GameObject go)
    {
        //是与上一个按钮相同，则置为未选中状态
        if (go == selectButton)
        {
            // Pressing the highlighted button again deselects it and puts the editor into
            // object-edit state 4.
            select = false;
            PanelState = 4;
            le_GUIinterface.OnEditModeBtn(1);
            le_GUIinterface.OnObjectEditModeBtn(1);
            if (selectButton != null)
                selectButton.SetActive(false); //将点击状态转换为未点击状态
            selectButton = null;
        }
        else //否则为被选中状态
        {
            select = true;
            // go must not be null on this branch; the new button is lit and the previous one
            // hidden.
            go.SetActive(true);
            if (selectButton != null)
                selectButton.SetActive(false);
            //将现选择的按钮置为上一次选中状态并将点击状态设置为激活状态（红色）
            selectButton = go;
        }
    }

    /// <summary>
    /// 删除物体
    /// </summary>
    public void ObjectDelete()
    {
        // Deletion works only in edit state 4.
        if (PanelState != 4)
            return;
        // The tag is read before the delete calls run, so the check does not depend on the object
        // after deletion.
        bool isAnimal = selectObject != null && selectObject.tag == "Animal";
        le_GUIinterface.OnSelectedObjectDeleteBtn();
        delect.onClick.Invoke();
        //限制创建动物个数
        if (isAnimal)
        {
            // Frees one slot under the 20-animal limit checked in Update.
            animalCount = animalCount - 1;
        }
    }

    /// <summary>
    /// 重置场景
    /// </summary>
    public void Reset()
    {
        // Reloads the active scene, discarding placed objects and this component's state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Back()
    {
        // Loads build index 1, as Escape does, then destroys this component.
        SceneManager.LoadScene(1);
        Destroy(this);
    }
}
