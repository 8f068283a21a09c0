/*
 * Runs the save dialog in two modes, chosen by JudgementLoadingMode.isstudentCode. In free mode,
 * OnEnable fills four slot labels from ProcessController's saved map list, and a slot click opens
 * a name prompt. OnTrue then sends the typed name and the slot number to
 * CreatModelPanel.ChosePanel. In student mode, the class panel is shown, and OnTrue saves the
 * level, the owned objects, the active audio name and AttributeController.allAttribute through
 * MapInfoController.SaveStudentMap. mapSlot carries the chosen slot from OnClick to OnTrue.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveSelect : MonoBehaviour
{
    public GameObject whetherSaveBG;
    public GameObject coverSave;
    public GameObject newSave;
    public CreatModelPanel creatPanel;
    public SaveBut savebut;
    public Text [] saveSelectText;
    public string mapSlot;   //地图槽
    public InputField inputField;
    public Text placeholder;

    /// <summary>
    /// Start fills this with the input's displayed text component. OnTrue saves whatever that
    /// component shows, not inputField.text.
    /// </summary>
    public Text fullText;   //存储在默认文本中打出来的文字

    /// <summary>
    /// 免费面板开启
    /// </summary>
    public GameObject freeFaceSave;
    /// <summary>
    /// 课堂面板开启
    /// </summary>
    public GameObject classFaceSave;


    public LE_LevelEditor.UI.LE_GUIInterface gUIInterface;

    bool isFull;
    private void Start()
    {
        // OnClick and OnTrue use placeholder and fullText, so they need Start to have run first.
        placeholder = inputField.placeholder.GetComponent<Text>();
        placeholder.text = "请输入名字";
        fullText = inputField.textComponent.GetComponent<Text>();
    }

    private void OnEnable()
    {
        if (!JudgementLoadingMode.Instance.isstudentCode)
        {
            isFull = false;
            freeFaceSave.SetActive(true);
            // Slots 0 to 3 are compared with each map info's slot string, and int.Parse throws if
            // a slot is not a plain integer. A matching slot takes the map's name and has its
            // first child turned off. Slots without a match keep their earlier text.
            for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < ProcessController.Instance.freeModelNames.mapInfos.Length; j++)
            {
                        if (i == int.Parse(ProcessController.Instance.freeModelNames.mapInfos[j].slot))
                        {
                            saveSelectText[i].text = ProcessController.Instance.freeModelNames.mapInfos[j].name;
                            saveSelectText[i].transform.GetChild(0).gameObject.SetActive(false);
                        }
                    
                }
        }
    }
        else
        {
            isFull = true;
            classFaceSave.SetActive(true);
        }
    }

    public void OnClick(string slot)
    {
        // Clicks are ignored while the prompt is open, so mapSlot cannot change during an edit.
        if (!whetherSaveBG.activeSelf)
        {
            whetherSaveBG.SetActive(true);
            // A named slot prefills the input with that name. An empty slot only resets the
            // placeholder.
            if (saveSelectText[int.Parse(slot)].text != string.Empty)
            {
                inputField.text = saveSelectText[int.Parse(slot)].text;
            }
            else
            {
                placeholder.text = "请输入名字";
            }
            mapSlot = slot;
        }
    }

    public void OnTrue()
    {
        if (!JudgementLoadingMode.Instance.isstudentCode)
        {

            // An empty name leaves the prompt open and saves nothing, but the input is still
            // cleared below.
            if (fullText.text != string.Empty)
            {
                whetherSaveBG.SetActive(false);
                savebut.isSave = true;
                if (mapSlot != string.Empty)
                {
                    creatPanel.nowName = fullText.text;
                    // Only the strings "0" to "3" reach ChosePanel. Any other slot is dropped,
                    // even though the prompt has already closed and savebut.isSave is already set.
                    switch (mapSlot)
                    {
                        case "0":
                            creatPanel.ChosePanel(0);
                            break;
                        case "1":
                            creatPanel.ChosePanel(1);
                            break;
                        case "2":
                            creatPanel.ChosePanel(2);
                            break;
                        case "3":
                            creatPanel.ChosePanel(3);
                            break;
                        default:
                            break;
                    }
                }
            }
            inputField.text = string.Empty;
        }
        else
        {
            // The class panel and this dialog are hidden before the save. The save then reads the
            // static allAttribute string built by AttributeController.
            classFaceSave.SetActive(false);
            gameObject.SetActive(false);
            foreach (var item in ObjectPool.ownObject)
            {
                print(item.name);

            }
            //保存课堂地图模式
            MapInfoController.SaveStudentMap(gUIInterface,
                                             ObjectPool.ownObject,
                                             AudioController.Instance.ActiveAudioName(),
                                             AttributeController.allAttribute);
        }
    }

    public void OnCover()
    {
        // In free mode, closes the prompt and clears the input. In student mode, closes the class
        // panel and the dialog without saving.
        if (!JudgementLoadingMode.Instance.isstudentCode)
        {
            whetherSaveBG.SetActive(false);
            inputField.text = string.Empty;
        }
        else
        {
            classFaceSave.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Also calls ProcessController.GetFreeModelNames, whose freeModelNames data OnEnable reads the
    /// next time the dialog opens.
    /// </summary>
    public void OnClose()
    {
        gameObject.SetActive(false);
        ProcessController.Instance.GetFreeModelNames();
    }
}
