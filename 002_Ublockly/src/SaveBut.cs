/*
 * Handles the save buttons. EnterSave shows the model chooser and sets isSave. KnobDown is ignored
 * while a Blockly program plays; otherwise it ends any current object selection, calls
 * Return.Button when Bottom is active and shows saveSelectBG.
 */
using LE_LevelEditor.UI;
using UnityEngine;
using UnityEngine.UI;

public class SaveBut : MonoBehaviour
{
    public LE_GUIInterface le_guiInterface;
    public GameObject ChoseModelUI;
    public CreatModelPanel creatModelPanel;
    public GameObject saveSelectBG;
    public GameObject Bottom;
    public Return Return;
    EditObjects editObject;
    [HideInInspector]
    /// <summary>
    /// 判断保存按键是否被点击
    /// 其他按键和sava相互影响
    /// </summary>
    public bool isSave;
    void Awake()
    {
         // Reset in Awake so isSave is false before Start or any button handler runs.
         isSave = false;
    }
    // Use this for initialization
    void Start()
    {
        editObject = FindObjectOfType<EditObjects>();
    }

    // Update is called once per frame
    void Update()
    { }
    /// <summary>
    /// 保存模型选择界面
    /// </summary>
    public void EnterSave()
    {
        isSave = true;
        ChoseModelUI.SetActive(true);
        int a= ProcessController.Instance.freeModelNames.mapInfos.Length;
    }
    /// <summary>
    /// 保存和另存为点击
    /// </summary>
    public void KnobDown()
    {
        if (BlocklyUIManager.Instance.isPlayBlockly == false)
        {
            // ExitSelect is called only when EditObjects reports both a click and a current
            // object.
            if (editObject.isDownClick == true && editObject.nowObj != null)
            {
                editObject.ExitSelect(editObject.nowObj);

            }
            if (Bottom.activeSelf)
            {
                Return.Button();

            }


            saveSelectBG.SetActive(true);

        }
    }
}
