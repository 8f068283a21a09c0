/*
 * Coordinates the editor's selection buttons and is reached through a lazily found singleton. It
 * keeps the open tab, the selected item entry and the selected terrain entry. Its click handlers
 * call JudgeState in pairs, so the new entry opens as the old one closes, and picking an item
 * deselects terrain and vice versa. Each change also sets LE_GUIInterface's edit mode and pushes
 * string-named states into StateManager. Every frame it shows the brush slider only in terrain
 * mode and, on a click there, sets the brush target from nowOperating.
 */
using LapinerTools.uMyGUI;
using LE_LevelEditor.UI;
using UnityEngine;
using UnityEngine.UI;
public class OperatingButton : MonoBehaviour
{
    // 记录上一次点击的物体标签页按钮
    public GameObject lastItemType;
    /// <summary>
    /// 物体标签页被点击后，显示的当前物体进入类型界面
    /// </summary>
    public GameObject nowItemType;
    /// <summary>
    /// 第一次进入的物体标签
    /// </summary>
    public GameObject lastItemTyle_1;


    public GameObject lastTerrainObj;
    private bool isInputBut;
    /// <summary>
    /// Read by OnJudgeNowOperation on each terrain click; only isHeight, isLower and isFlat change
    /// the brush target.
    /// </summary>
    public string nowOperating = string.Empty;
    /// <summary>
    /// 检测鼠标指针是否进入物体感应区
    /// </summary>
    public GameObject lastItemObj;
    /// <summary>
    /// True while an item entry is selected; isTerrainEnter is its terrain counterpart, and the
    /// click handlers clear one before setting the other.
    /// </summary>
    public bool isItemEnter = false;
    //控制地形停止不动
    public bool isTerrainEnter = false;
    //接收引擎提供的地形功能编辑
    public LE_GUIInterface le_GUIInterface;
    //uMyGUi
    public uMyGUI_TabBox tabbox;
    //上下左右随机变化操作
    public bool isjimu = true;
    public Slider value;
    bool istrue;
    public GameObject uiSliderMask;
    /// <summary>
    /// 返回鼠标指针位置
    /// 禁用鼠标指针位置返回值在右下角
    /// 实现方法：再中建脚本随时更新返回鼠标指针位置，并返回．
    /// </summary>
    public Vector2 editTerrain_mousePosition;
    /// <summary>
    /// 地形状态中的笔刷操作
    /// </summary>
    public bool isBrushTerrain = false;
    public TerrainCollider terrainCollider;

    public AudioSource audioSource;
    public bool isPlay;
    public EditObjects editObjects;
    public static OperatingButton _instance;
    /// <summary>
    /// 单例模式
    /// </summary>
    public static OperatingButton Instance
    {
        get
        {
            // Found on first access; because Unity compares destroyed objects equal to null, a
            // destroyed instance is looked up again.
            if (_instance == null)
                _instance = FindObjectOfType<OperatingButton>();

            return OperatingButton._instance;
        }
        set { OperatingButton._instance = value; }
    }
    /// <summary>
    /// 返回鼠标指针位置
    /// </summary>
    /// <returns></returns>
    public Vector2 EditTerrain_MousePosition()
    {
        if (isTerrainEnter)
        {
            // Update calls this only in terrain mode, so after leaving it
            // editTerrain_mousePosition keeps the last pointer position rather than the zero
            // returned here.
            return Input.mousePosition;
        }
        else
            return new Vector2(0, 0);
    }
    public void OnSliderBrushSize()
    {
        le_GUIInterface.OnTerrainEditBrushSizeChanged(value.value);
    }


    // Use this for initialization
    void Start()
    {
        // Must run before OnItemTypeClick below, which reads editObjects.isDownLongPrass; it also
        // needs EditObjects two levels above the main camera and an active terrain.
        editObjects = Camera.main.transform.parent.parent.GetComponent<EditObjects>();
        terrainCollider = Terrain.activeTerrain.GetComponent<TerrainCollider>();
        //默认第一次进入的物体标签页按钮和执行方法
        OnItemTypeClick(lastItemTyle_1);
        //再继续执行变更编辑状态的方式

        Invoke("YanChi", 0.1f);
    }
    /// <summary>
    /// Runs 0.1 seconds after Start and sets edit mode 2, the mode the code pairs with item
    /// selection; terrain selection uses 0, and leaving either uses 1.
    /// </summary>
    void YanChi()
    {
        le_GUIInterface.OnEditModeBtn(2);
        
    }
    /// <summary>
    /// 编辑标签页物体的类型，再根据类型进行判定
    /// 如：建筑、角色、植物、交通工具、音效、光效、灯光、触发器
    /// </summary>
    /// <param name="obj">获取当前的标签按钮</param>
    public void OnItemTypeClick(GameObject obj)
    {
        // Ignored during a long press; clicking the tab that is already open also does nothing.
        if(editObjects.isDownLongPrass==false)
        { if (obj != lastItemType)
            {
                // Stops the preview through whichever of ItemPanel or ButtomBG sits on the
                // source's object before the tab changes.
                if (audioSource != null)
                {
                    if (audioSource.GetComponent<ItemPanel>())
                    {
                        audioSource.GetComponent<ItemPanel>().OnClickStop();
                    }
                    else
                    {
                        audioSource.GetComponent<ButtomBG>().OnClickStop();
                    }
                }
                //当上一次标签存在,不只这里第一次进入标签页时为NULL
                if (lastItemType != null)
                {
                    //执行每个标签按钮的判定方法
                    if (isItemEnter == true)
                    {
                        // Passing the selected entry deselects it through OnElementTypeClick's
                        // same-entry branch, then the UI state is reset to Null.
                        OnElementTypeClick(lastItemObj);
                        ReceivingModeAndUploading("SelectUIState", "Null");
                    }
                    // The new tab is closed and the previous one open, so these two toggles open
                    // the new tab and close the old.
                    obj.GetComponent<ItemTypePanel>().JudgeState();
                    lastItemType.GetComponent<ItemTypePanel>().JudgeState();

                }
                else
                {
                    //第一次进入的标签页
                    //执行每个标签按钮的判定方法
                    obj.GetComponent<ItemTypePanel>().JudgeState();
                }
                lastItemType = obj;
            } }
    }

    /// <summary>
    /// 地形定义操作
    /// </summary>
    /// <param name="obj"></param>
    public void OnTerrainTypeClick(GameObject obj)
    {
        // Blocked while a Blockly program plays as well as during a long press; each switch takes
        // the brush size from the slider and fixes the amount at 0.2.
        if (!BlocklyUIManager.Instance.isPlayBlockly && !editObjects.isDownLongPrass)
        {
            if (obj != lastTerrainObj)
            {
                le_GUIInterface.OnEditModeBtn(0);
                le_GUIInterface.OnTerrainEditBrushSizeChanged(value.value);
                le_GUIInterface.OnTerrainEditBrushAmountChanged(0.2f);

                if (lastTerrainObj != null)
                {
                    obj.GetComponent<TerrainPanel>().JudgeState();
                    lastTerrainObj.GetComponent<TerrainPanel>().JudgeState();
                }
                else
                {
                    // First terrain selection: an open item is deselected first, and because that
                    // deselection sets mode 1, mode 0 is set again afterwards.
                    if (isItemEnter == true)
                    {
                        OnElementTypeClick(lastItemObj);
                        le_GUIInterface.OnEditModeBtn(0);
                    }
                    obj.GetComponent<TerrainPanel>().JudgeState();
                    isTerrainEnter = true;
                }
                //上一次为空时终止当前操作
                lastTerrainObj = obj;

            }
            else
            {

                // Same entry clicked again toggles terrain mode; turning it off clears
                // lastTerrainObj, so the next click on this entry goes through the first-selection
                // branch.
                isTerrainEnter = !isTerrainEnter;

                if (!isTerrainEnter)
                {
                    le_GUIInterface.OnEditModeBtn(1);
                    lastTerrainObj = null;
                    obj.GetComponent<TerrainPanel>().JudgeState();
                }
                else
                {
                    le_GUIInterface.OnEditModeBtn(0);
                }
            }
        }
    }
    /// <summary>
    /// 物体定义操作
    /// </summary>
    /// <param name="obj"></param>
    public void OnElementTypeClick(GameObject obj)
    {
        if(editObjects.isDownLongPrass==false)
        {if (obj != lastItemObj)
            {
                // Mode 2 is set on every item click; in the same-entry branch it drops to 1 when
                // the toggle turns selection off.
                le_GUIInterface.OnEditModeBtn(2);
                if (lastItemObj != null)
                {

                    obj.GetComponent<ItemPanel>().JudgeState();
                    lastItemObj.GetComponent<ItemPanel>().JudgeState();

                }
                else
                {
                    // Selected terrain is deselected through OnTerrainTypeClick's same-entry path,
                    // which sets mode 1, so mode 2 is set again; while a Blockly program plays
                    // that call is ignored and terrain stays selected.
                    if (isTerrainEnter == true)
                    {
                        OnTerrainTypeClick(lastTerrainObj);
                        le_GUIInterface.OnEditModeBtn(2);
                    }
                    obj.GetComponent<ItemPanel>().JudgeState();
                    isItemEnter = true;
                }

                lastItemObj = obj;
            }
            else
            {
                le_GUIInterface.OnEditModeBtn(2);
                isItemEnter = !isItemEnter;
                if (!isItemEnter)
                {

                    le_GUIInterface.OnEditModeBtn(1);
                    lastItemObj = null;
                }
                // Runs in both toggle directions, so the entry's highlight flips together with
                // isItemEnter.
                obj.GetComponent<ItemPanel>().JudgeState();
            }
        }
        
    }

    void OnButtomButClick()
    {


    }
    /// <summary>
    /// 状态管理
    /// 编辑状态（地形、物体）、选择物体种类状态(地形有下属种类)
    /// </summary>  
    /// <param name="category">状态类型</param>
    /// <param name="mode">状态模式|种类</param>
    public void ReceivingModeAndUploading(string category, string mode)
    {
        // Modes match as exact strings and unknown values are ignored, as is the whole
        // SelectObjectState category; ItemTypePanel's Vechicle, for example, maps to
        // SelectObjectTypeState.Vehicle.
        if (category == "SelectUIState")
        {
            switch (mode)
            {
                case "Null":
                    StateManager.Instance.UpdateUIState(StateManager.SelectUIState.Null);
                    break;
                case "Terrain":
                    StateManager.Instance.UpdateUIState(StateManager.SelectUIState.Terrain);
                    break;
                case "Model":
                    StateManager.Instance.UpdateUIState(StateManager.SelectUIState.Model);
                    break;
            }
        }
        if (category == "SelectObjectState")
        {
        }

        if (category == "SelectObjectTypeState")
        {
            switch (mode)
            {
                case "Null":
                    StateManager.Instance.UpdateObjectTypeState(StateManager.SelectObjectTypeState.Null);
                    break;
                case "Charactor":
                    StateManager.Instance.UpdateObjectTypeState(StateManager.SelectObjectTypeState.Charactor);
                    break;

                case "Building":
                    StateManager.Instance.UpdateObjectTypeState(StateManager.SelectObjectTypeState.Building);
                    break;

                case "Plant":
                    StateManager.Instance.UpdateObjectTypeState(StateManager.SelectObjectTypeState.Plant);
                    break;
                case "Vechicle":
                    StateManager.Instance.UpdateObjectTypeState(StateManager.SelectObjectTypeState.Vehicle);
                    break;

                case "Effects":
                    StateManager.Instance.UpdateObjectTypeState(StateManager.SelectObjectTypeState.Effects);
                    break;

                case "Shape":
                    StateManager.Instance.UpdateObjectTypeState(StateManager.SelectObjectTypeState.Shape);
                    break;
                case "Audio":
                    StateManager.Instance.UpdateObjectTypeState(StateManager.SelectObjectTypeState.Audio);
                    break;
                case "Trigger":
                    StateManager.Instance.UpdateObjectTypeState(StateManager.SelectObjectTypeState.Trigger);
                    break;
            }
        }
    }

    
    public void ReciveNowObj(GameObject obj)
    {
        
        
    }
    public void Update()
    {
        if (isTerrainEnter == true)
        {
            terrainCollider.enabled = false;
            terrainCollider.enabled = true;

            // Each left click in terrain mode applies the brush target for nowOperating before the
            // pointer position is refreshed.
            if (Input.GetMouseButtonDown(0))
            {


                OnJudgeNowOperation();
            }
            //刷新返回鼠标指针位置
            editTerrain_mousePosition = EditTerrain_MousePosition();

            // The slider's parent is shown only in terrain mode; the activeSelf checks skip
            // SetActive when nothing changes.
            if (!value.transform.parent.gameObject.activeSelf)
            {
                value.transform.parent.gameObject.SetActive(true);
            }
        }
        else
        {
            if (value.transform.parent.gameObject.activeSelf)
            {
                value.transform.parent.gameObject.SetActive(false);
            }
        }
    }
    public void OnEnterSlider(string now)
    {
        if (now == "Enter")
        {
            uiSliderMask.SetActive(true);
        }
        else if (now == "Exit")
        {
            uiSliderMask.SetActive(false);
        }
    }
    public void OnJudgeNowOperation()
    {
        // Targets per operation: isHeight 0.5, isLower 0, isFlat 0.18; isBrush and any other value
        // keep the previous target.
        switch (nowOperating)
        {
            case "isHeight":
                le_GUIInterface.OnTerrainEditBrushTargetValueChanged(0.5f);
                break;
            case "isLower":
                le_GUIInterface.OnTerrainEditBrushTargetValueChanged(0f);
                break;


            case "isFlat":
                le_GUIInterface.OnTerrainEditBrushTargetValueChanged(0.18f);
                break;
            case "isBrush":
                break;
        }
    }

}
