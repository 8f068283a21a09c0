/*
 * Places a model picked in the item panel onto the map. A left click on a collider, with no UI
 * under the pointer and the stop object hidden, reads the category from the first segment of
 * ItemPanel.objPath and sets isDown. The next step loads the prefab from Resources, instantiates
 * it near the hit point with its collider off, and wraps it in a copy of the sample box sized to
 * its BoxCollider. While isFangZhi is set, each frame raycasts against layer 8, asks
 * MapController.AddCheck for a snapped position and a fit result, and colours the box blue or red.
 * On release, a blue model is enabled and registered with InstantiatedModel, BottomCommand and
 * MapController; a red one is destroyed.
 */
using UnityEngine;

public class CreatModle : MonoBehaviour
{
    /// <summary>
    /// Result of the latest MapController.AddCheck call. It feeds the box colour and is checked
    /// again on release for non-trigger models.
    /// </summary>
    private bool isPut = true;
    public AttributeController attributeController;
    private MapController mapController;
    WangGe wangge;
    /// <summary>
    /// Set false as soon as more than one finger touches and true again only when no finger
    /// touches. Click selection is accepted only while it is true.
    /// </summary>
    private bool isAll = true;
    public BottomCommand bottomCommand;
    /// <summary>
    /// Set by a valid selection click. It causes the indicator to be created and is required for
    /// the release branch to run.
    /// </summary>
    public bool isDown;

    Vector3 pos;
    Ray ray;
    RaycastHit hit;
    float posZ;
    float posX;
    bool isFoor;
    bool isX;
    bool isY;
    Vector3 length;
    /// <summary>
    /// True from the frame the model is spawned until it is released or cancelled. Throughout that
    /// time the model follows the pointer.
    /// </summary>
    public bool isFangZhi;
    Vector3 itemVet;
    /// <summary>
    /// Pointer hit point shifted by +150 on x and z, which is the frame MapController works in. The
    /// value stored in the last follow frame is what AddObject receives on release.
    /// </summary>
    Vector3 saveVet;
    /// <summary>
    /// Snapped position returned by AddCheck in the shifted frame. Subtracting 150 on x and z gives
    /// the world position.
    /// </summary>
    Vector3 vct3;
    private string id;

    public TerrainGrid terrain;
    public GameObject[] goodSize;
    /// <summary>
    /// Filled from GetComponentsInChildren on the sample-box copy, so entry 0 is the copy's own
    /// transform. The code relies on the hierarchy order placing the four sized sides at 1, 3, 5, 7
    /// and the recoloured renderers at 2, 4, 6, 8.
    /// </summary>
    public Transform[] goodSize1;
    public GameObject goodSizeFather;

    ControllerCamera controllerCam;
    Vector3 pos1;

    public GameObject obj;
    private GameObject item;

    bool c1;
    bool c2;

    public ObjType objType;

    /// <summary>
    /// Accumulates only while not placing. Spawning happens once it is above zero, so starting at 0
    /// it spawns on the first isDown frame with a positive deltaTime.
    /// </summary>
    public float timer;
    public GameObject stop;

    private ObjGeneralCategory itemObjType;
    private bool c;
    private int updateIndex;
    public LayerMask mask;

    private bool isp1, isp2;
    private bool isv1, isv2;
    private bool isf1, isf2;
    private bool isput;


    void Start()
    {
        attributeController = FindObjectOfType<AttributeController>();
        objType = ObjType.Null;
        wangge = FindObjectOfType<WangGe>();
        // Bit 8 only, so the follow raycast hits colliders on layer 8 alone.
        mask = 1 << 8;
        controllerCam = Camera.main.GetComponent<ControllerCamera>();
        mapController = FindObjectOfType<MapController>();
    }

    void Update()
    {
        //多指触摸时的判断逻辑
        if (Input.touchCount > 1)
        {
            isAll = false;//禁止移动逻辑
            // A second finger cancels a placement in progress: the model leaves the map data and
            // the scene, the sample-box template is hidden, and both flags return to their
            // defaults.
            if (isFangZhi)//已经在放置
            {
                //从地图中移除模型对应的数据
                mapController.RemoveObject(obj.transform);

                //把对应的模型删除
                Destroy(obj);

                ///直接设置样本箱不活动即可
                goodSizeFather.SetActive(false);

                float Num1, Num2;
                bool v;
                //把地图坐标系中原来的数据设置为可用状态
                terrain.UpdateGrid(new Vector3(0, 0, 0), 0, 0, 1.0f, 0.5f, ObjType.Null, out Num1, out Num2, out v);

                isFangZhi = false;
                isDown = false;//把状态设置默认
            }
        }

        ///如果没有手指触摸  那么可以允许移动
        if (Input.touchCount < 1)
        {
            isAll = true;
        }

        //鼠标左键选中物体
        if (isAll && Input.GetMouseButtonDown(0) && !stop.activeSelf)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray,out hit))
            {
                    // On touch devices this tests the first touch's fingerId, otherwise the mouse,
                    // so clicks that land on UI are ignored.
                    if (!(Input.touchCount > 0 ? UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) : UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()))
                    {
                    print(2);
                        // An item must be selected in OperatingButton, and colliders named
                        // "Rotate" or "Wan" never start a placement.
                        if (OperatingButton.Instance.isItemEnter && hit.collider.name != "Rotate" && hit.collider.name != "Wan")
                        {
                            id = OperatingButton.Instance.lastItemObj.GetComponent<ItemPanel>().ID;
                        objType = OperatingButton.Instance.lastItemObj.GetComponent<ItemPanel>().objType;
                        // For example, a path "Plant/…" selects Plant. A prefix matching no case
                        // leaves isDown untouched, so nothing is spawned.
                        switch (ItemPanel.objPath.Split('/')[0])
                        {
                            case "Building":
                                itemObjType = ObjGeneralCategory.Building;
                                if (!isDown)
                                    isDown = true;
                                break;
                            case "Plant":
                                itemObjType = ObjGeneralCategory.Plant;
                                if (!isDown)
                                    isDown = true;
                                break;
                            case "Charactor":
                                itemObjType = ObjGeneralCategory.Charactor;
                                if (!isDown)
                                    isDown = true;
                                break;
                            case "Vehicle":
                                itemObjType = ObjGeneralCategory.Vehicle;
                                if (!isDown)
                                    isDown = true;
                                break;
                            case "Trigger":
                                {
                                    // Triggers are ignored when the click lands on a City-tagged
                                    // collider. A camera is only started while
                                    // ObjectPool.objCamera is null.
                                    if (!hit.collider.CompareTag("City"))
                                    {
                                        if(objType == ObjType.Camera)
                                        {
                                            itemObjType = ObjGeneralCategory.Camera;
                                            if (ObjectPool.objCamera == null && !isDown)
                                                isDown = true;
                                        }
                                        else
                                        {
                                            itemObjType = ObjGeneralCategory.Trigger;
                                            if (!isDown)
                                                isDown = true;
                                        }

                                    }
                                    break;
                                }
                        }
                    }
                }
            }
        }


        //判断是否生成 （计时器 / 物体旋转 水平移动）
        if (isDown)
        {
            //放置指示器生成
            //每一帧改变放置指示器的大小 （长宽 和 颜色）
            //最后判断放置指示器的大小和颜色 确定是否能放置物体
            if (!isFangZhi)
            {
                timer += Time.deltaTime;
            }
            if(timer > 0 )
            {
                timer = 0;
                // If the camera is rotating or in its Wan state, the pending spawn is dropped by
                // clearing isDown.
                if (!controllerCam.isrotate && !controllerCam.isWan)
                {
                    isFangZhi = true;//放置指示器生成

                    string path1 = ItemPanel.objPath;
                    GameObject obj1 = Resources.Load(path1) as GameObject;

                    // Spawned at height 1, one unit along +z from the click point. Its collider
                    // stays off until a successful drop.
                    obj = Instantiate(obj1, new Vector3(hit.point.x, 1, hit.point.z) + new Vector3(0, 0, 1.0f), obj1.transform.rotation);
                    obj.name = ItemPanel.objName;
                    if (obj.GetComponent<MeshCollider>() != null)
                    {
                        obj.GetComponent<MeshCollider>().enabled = false;
                    }
                    else
                    {
                        obj.GetComponent<BoxCollider>().enabled = false;
                    }

                    //获取size
                    length = obj.GetComponent<BoxCollider>().size;
                    //样本箱 实例化
                    item = Instantiate(goodSizeFather);
                    item.SetActive(true);
                    item.transform.parent = obj.transform;
                    item.transform.localPosition = Vector3.zero;
                    goodSize1 = item.transform.GetComponentsInChildren<Transform>();
                    // Sides 1 and 3 are 0.01-thick slabs at ±x/2, and sides 5 and 7 at ±z/2. For
                    // size (4,2,6), side 1 sits at x=-2 with scale (0.01,2,6) and side 5 at z=3
                    // with scale (4,2,0.01).
                    goodSize1[1].localScale = new Vector3(0.01f, length.y / 1, length.z / 1);
                    goodSize1[1].localPosition = new Vector3(-(length.x / 2), 0, 0);
                    goodSize1[3].localScale = goodSize1[1].transform.localScale;
                    goodSize1[3].localPosition = new Vector3((length.x / 2), 0, 0);
                    goodSize1[5].localScale = new Vector3(length.x, length.y, 0.01f);
                    goodSize1[5].localPosition = new Vector3(0, 0, (length.z / 2));
                    goodSize1[7].localScale = goodSize1[5].transform.localScale;
                    goodSize1[7].localPosition = new Vector3(0, 0, (length.z / -2));
                }
                else
                {
                    isDown = false;
                }
            }
        }
        if (isFangZhi)//已经开始设置
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit2;

            {
                // Limited to 500 units and to the layer-8 mask set in Start.
                if (Physics.Raycast(ray, out hit2, 500f, mask))
                {
                    float Num1;
                    float Num2;

                    if (obj.tag == "City_Floor")
                    {
                        // Floor tiles refresh the terrain grid with a fixed 8×8 footprint instead
                        // of their own size.
                        itemVet = terrain.UpdateGrid(obj.transform.position, 
                            8, 8, 1.0f, 0.1f, objType, out Num1, out Num2, out c);
                        // The footprint passed is twice the rounded-up size, so a length.x of 2.3
                        // becomes 3 and then 6. The last two outputs go into Num2 and Num1 in that
                        // order.
                        isPut =mapController.AddCheck(obj.transform, hit2.point + new Vector3(150, 0, 150),
                            (int)Mathf.Ceil(length.x) * 2, 
                            (int)Mathf.Ceil(length.z) * 2,
                            objType, itemObjType, out vct3, out Num2, out Num1) ;
                        
                        saveVet = hit2.point + new Vector3(150, 0, 150);

                        obj.transform.position = vct3 + new Vector3(-150, 0, -150);
                        // The box turns red when the two values AddCheck returns differ by more
                        // than 0.01, even if isPut is true; otherwise it shows isPut as blue or
                        // red.
                        if (Mathf.Abs(Num2 - Num1) > 0.01f)
                            ChengeColor(Color.red);
                        else if (isPut)
                            ChengeColor(Color.blue);
                        else
                            ChengeColor(Color.red);
                    }

                    else if (obj.name.Split('/')[0] == "Vehicle")
                    {
                        itemVet = terrain.UpdateGrid(obj.transform.position, (int)Mathf.Ceil(length.x), (int)Mathf.Ceil(length.z), 1.0f, 0.1f, objType, out Num1, out Num2, out c);
                        isPut = mapController.AddCheck(obj.transform, hit2.point + new Vector3(150, 0, 150),
                            (int)Mathf.Ceil(length.x) * 2,
                            (int)Mathf.Ceil(length.z) * 2,
                            objType, itemObjType, out vct3, out Num2, out Num1);
                            
                        saveVet = hit2.point + new Vector3(150, 0, 150);

                        obj.transform.position = vct3 + new Vector3(-150, 0, -150);
                        if (Mathf.Abs(Num2 - Num1) > 0.01f)
                            ChengeColor(Color.red);   
                        else if (isPut)
                            ChengeColor(Color.blue);
                        else
                            ChengeColor(Color.red);
                    }
                        
                    else if (obj.tag == "City")
                    {
                        isPut = mapController.AddCheck(obj.transform, hit2.point + new Vector3(150, 0, 150),
                            (int)Mathf.Ceil(length.x) * 2,
                            (int)Mathf.Ceil(length.z) * 2,
                            objType, itemObjType, out vct3, out Num2, out Num1);
                        saveVet = hit2.point + new Vector3(150, 0, 150);

                        obj.transform.position = vct3 + new Vector3(-150, 0, -150);
                        print(Num2 + "asd" + Num1);

                        // City models use a looser tolerance of 0.1 before turning red.
                        if (Mathf.Abs(Num2 - Num1) > 0.1f)
                        {
                            ChengeColor(Color.red);
                        }
                        else if (isPut)
                            ChengeColor(Color.blue);
                        else
                            ChengeColor(Color.red);
                    }
                    else if (obj.CompareTag("Trigger"))
                    {
                        isPut =mapController.AddCheck(obj.transform, hit2.point + new Vector3(150, 0, 150), (int)Mathf.Ceil(length.x) * 2, (int)Mathf.Ceil(length.z) * 2, objType, itemObjType, out vct3, out Num2, out Num1);
                        saveVet = hit2.point + new Vector3(150, 0, 150);

                        obj.transform.position = vct3 - new Vector3(150, 0, 150);

                        //射线检测
                        Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit3;
                        if (Physics.Raycast(ray2, out hit3))
                        {
                            if (Mathf.Abs(Num2 - Num1) < 0.1f && hit3.collider.tag != "Trigger")
                            {
                                ChengeColor(Color.blue);
                            }
                            else
                                ChengeColor(Color.red);
                        }
                    }
                    else
                    {
                        // The default case updates the grid at the hit point itself, not at the
                        // model's current position.
                        terrain.UpdateGrid(new Vector3(hit2.point.x, 0, hit2.point.z), (int)Mathf.Ceil(length.x), (int)Mathf.Ceil(length.z), 1.0f, 0.1f, objType, out Num1, out Num2,out c);

                        isPut = mapController.AddCheck(obj.transform, hit2.point + new Vector3(150, 0, 150), (int)Mathf.Ceil(length.x) * 2, (int)Mathf.Ceil(length.z) * 2, objType, itemObjType, out vct3, out Num2, out Num1); 
                        saveVet = hit2.point + new Vector3(150, 0, 150);

                        obj.transform.position = vct3 - new Vector3(150, 0, 150);

                        if (isPut)
                            ChengeColor(Color.blue);
                        else
                            ChengeColor(Color.red);
                    }
                }
            }
            updateIndex = 0;
        }
        // Release is handled only after a selection; the placement is finalised when a model is
        // actually following the pointer.
        if (Input.GetMouseButtonUp(0) && isDown )
        {
            if (isFangZhi)
            {
                isFangZhi = false;
                isAll = true;
                isDown = false;
                if (isFoor)
                {
                    isFoor = false;
                }
                float Num1;
                float Num2;
                bool v;
                //放置（还原/清除）坐标系
                Vector3 vct2 = terrain.UpdateGrid(obj.transform.position, 0, 0, 1.0f, 0.5f, objType, out Num1, out Num2, out v);
                Vector3 addVet;
                if (obj.CompareTag("Trigger"))
                {
                    // With WangGe closed, the sample box is hidden once the model is dropped.
                    if (!wangge.isOpen)
                    {
                        item.SetActive(false);
                    }
                    // The colour of renderer 2, set during the last follow frame, serves as the
                    // placement verdict.
                    if (Mathf.Abs(Num2 - Num1) <= 0.1f && goodSize1[2].GetComponent<MeshRenderer>().material.color == Color.blue)
                    {
                        obj.GetComponent<BoxCollider>().enabled = true;
                        string[] str = obj.name.Split('/');

                        // ClickModel receives the name segments in the order 0, 2, 1, so the name
                        // needs at least three '/'-separated parts.
                        InstantiatedModel.Instance.ClickModel(obj, id, str[0], str[2], str[1], objType.ToString(), "", "", obj.transform.localScale, item, terrain);
                        bottomCommand.ReceiveMessage(obj, "Add");
                    }
                    else
                    {
                        Destroy(obj);
                        return;
                    }
                }
                else
                {
                    if (!wangge.isOpen)
                    {
                        item.SetActive(false);
                    }
                    if(goodSize1[2].GetComponent<MeshRenderer>().material.color == Color.blue  && isPut)
                    {
                        if (obj.GetComponent<MeshCollider>() != null)
                        {
                            obj.GetComponent<MeshCollider>().enabled = true;
                        }
                        else
                        {
                            obj.GetComponent<BoxCollider>().enabled = true;
                        }
                        string[] str = obj.name.Split('/');
                        InstantiatedModel.Instance.ClickModel(obj, id, str[0], str[2], str[1], objType.ToString(), "", "", obj.transform.localScale, item, terrain);
                        bottomCommand.ReceiveMessage(obj, "Add");
                        // NameInit receives the middle segment of the name.
                        obj.GetComponent<NameInit>().OnChangeName(str[1]);
                    }
                    else if (goodSize1[2].GetComponent<MeshRenderer>().material.color == Color.red  || !isPut)
                    {
                        Destroy(obj);
                        return;
                    }
                }
                // The 3D camera object is not added to the map. It is raised by 1, handed to
                // CameraProjectionFollow with its projection shown, and given a CruiseCameraCtl if
                // it has none.
                if(obj.name!= "Trigger/摄像机/3D Camera")
                {
                    // Registers the model using saveVet from the last follow frame and the same
                    // doubled footprint as AddCheck.
                    mapController.AddObject(obj.transform, saveVet, (int)Mathf.Ceil(length.x) * 2, (int)Mathf.Ceil(length.z) * 2, objType, itemObjType, out addVet, out Num2, out Num1);
                }
                else
                {
                    obj.transform.localPosition += new Vector3(0f, 1f, 0f);
                    CameraProjectionFollow.Instance.camera3D = obj;
                    CameraProjectionFollow.Instance.projection.SetActive(true);
                    if(obj.GetComponent<CruiseCameraCtl>() == null)
                    {
                        obj.AddComponent<CruiseCameraCtl>();
                    }
                }
                return;
            }


        }

    }
    /// <summary>
    /// Snaps to the centre of a 16-unit cell and writes the result into pos. For x=20: n1=1, sign
    /// 1, giving (2+1)·8=24. For x=-20, truncation gives n1=-1, sign -1, giving -24.
    /// </summary>
    void Position(Vector3 v)
    {
        int n1 = (int)(v.x / 16f);
        int n2 = (int)(v.z / 16);

        int n5 = (int)(v.x/Mathf.Abs(v.x));
        int n6 = (int)(v.z/Mathf.Abs(v.z));

        float pos3 = (n1 * 2 + n5) * 8;
        float pos4 = (n2 * 2 + n6) * 8;

        pos = new Vector3(pos3, 0.1f, pos4);
    }
    /// <summary>
    /// Recolours the four renderers of the sample box; renderer 2 is read back on release.
    /// </summary>
    void ChengeColor(Color color)
    {
        goodSize1[2].GetComponent<MeshRenderer>().material.color = color;
        goodSize1[4].GetComponent<MeshRenderer>().material.color = color;
        goodSize1[6].GetComponent<MeshRenderer>().material.color = color;
        goodSize1[8].GetComponent<MeshRenderer>().material.color = color;
    }
}
