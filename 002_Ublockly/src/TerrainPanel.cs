/*
 * A terrain tool button. A click is reported to OperatingButton, and JudgeState toggles the tool
 * through StateEnter and StateExit, with _State recording which one ran last. On entry, the first
 * letter of the GameObject's name selects 'M', 'W', 'L' or 'S'. EnterEdit then sets the level
 * editor's edit mode, terrain mode, brush target value and OperatingButton.nowOperating.
 */
using UnityEngine;
using LapinerTools.uMyGUI;
using UnityEngine.UI;
using LE_LevelEditor.UI;

public class TerrainPanel : MonoBehaviour
{
    public LE_GUIInterface le_GUIInterface;
    public uMyGUI_TabBox tabbox;
    bool _State;
    private Image image;
    private Color enterColor = new Color(1, 1, 1, 1);
    private Color exitColor = new Color(1, 1, 1, 0);
    bool isHeight;
    bool isSelected;
    WangGe WangGe;
    public GameObject material;
    void Start()
    {
        WangGe = FindObjectOfType<WangGe>();
        image = GetComponent<Image>();
        GetComponent<Button>().onClick.AddListener(OnClick);
        // The first instance found in the scene replaces any inspector value for tabbox and
        // le_GUIInterface.
        tabbox = FindObjectOfType<uMyGUI_TabBox>();
        le_GUIInterface = FindObjectOfType<LE_GUIInterface>();

    }
    public void Init()
    {
    }
    void Update()
    {
    }
    private void OnChengeBrush(float value)
    {
        le_GUIInterface.OnTerrainEditBrushSizeChanged(value);
    }

    public void OnClick()
    {
        // Only forwards this button to OperatingButton.OnTerrainTypeClick and does not change
        // _State itself.
        OperatingButton.Instance.OnTerrainTypeClick(gameObject);
    }

    void StateEnter()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        OperatingButton.Instance.ReceivingModeAndUploading("SelectUIState", "Terrain");
        // name is the GameObject's name, so "Surface_But" takes the 'S' branch.
        JudgeEdit(name[0]);

        _State = true;
    }
    public void StateExit()
    {
        // Only the button named exactly "Surface_But" hides the material panel that the 'S' branch
        // shows.
        if (name == "Surface_But")
        {
            material.SetActive(false);
        }
        transform.GetChild(0).gameObject.SetActive(false);
        _State = false;
    }
    public void JudgeState()
    {
        // The method is picked by name and run through Invoke with zero delay, so Unity schedules
        // it instead of running it inside this call.
        string temp = _State ? "StateExit" : "StateEnter";
        Invoke(temp, 0);
    }
    public void JudgeEdit(char nameHead)
    {
        switch (nameHead)
        {
            case 'M':
                EnterEdit("M", true, 0);
                break;
            case 'W':
                EnterEdit("W", false, 1);
                break;
            case 'L':
                EnterEdit("L", true, 1);
                break;
            case 'S':
                EnterEdit("S", true, 1);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Branches only on the string argument, which hides the GameObject's name here. 'M', 'W' and
    /// 'L' all use edit mode 0, terrain mode 1 and tab 1, and differ only in brush target value:
    /// 0.5, 0 and 0.18.
    /// </summary>
    public void EnterEdit(string name, bool isHeight, int i)
    {
        if (name == "M")
        {
            le_GUIInterface.OnEditModeBtn(0);
            le_GUIInterface.OnTerrainEditModeBtn(1);
            tabbox.SelectTab(1);
            le_GUIInterface.OnTerrainEditBrushTargetValueChanged(0.5f);
            OperatingButton.Instance.nowOperating = "isHeight";
        }
        else if (name == "W")
        {
            le_GUIInterface.OnEditModeBtn(0);
            le_GUIInterface.OnTerrainEditModeBtn(1);
            tabbox.SelectTab(1);
            le_GUIInterface.OnTerrainEditBrushTargetValueChanged(0);
            OperatingButton.Instance.nowOperating = "isLower";
        }
        else if (name == "L")
        {
            le_GUIInterface.OnEditModeBtn(0);
            le_GUIInterface.OnTerrainEditModeBtn(1);
            tabbox.SelectTab(1);
            le_GUIInterface.OnTerrainEditBrushTargetValueChanged(0.18f);
            OperatingButton.Instance.nowOperating = "isFlat";
        }
        else if (name == "S")
        {
            le_GUIInterface.OnEditModeBtn(0);
            // 'S' sets target value 1 and terrain mode 3, shows the material panel and leaves the
            // tab unchanged.
            le_GUIInterface.OnTerrainEditBrushTargetValueChanged(1f);
            le_GUIInterface.OnTerrainEditModeBtn(3);
            material.SetActive(true);
            OperatingButton.Instance.nowOperating = "isBrush";
        }
    }
}
