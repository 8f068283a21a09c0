/*
 * Edits a display name through an input field and swaps between two panels. Init must be called
 * first: it stores both panels and the edited object's NameInit, and fills the field with the
 * current name. OnClickButton1 with "True" applies a non-empty name and returns to the edit panel;
 * "False" returns without changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeName : MonoBehaviour
{
    public InputField inputField;
    public GameObject inputName;
    NameInit nameInit;//名字初始化
    GameObject editMode;//所处的BG
    GameObject changeNameBG;//用于变化的背景
    // Use this for initialization
    public void Init(GameObject nowObj, GameObject editM, GameObject changeM)
    {
        editMode = editM;
        changeNameBG = changeM;
        nameInit = nowObj.GetComponent<NameInit>();
        inputField.text = nameInit.BG._name.text;
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 下方按键带有临时名称的点击事件
    /// </summary>
    /// <param name="value"></param>
    public void OnClickButton1(string value)
    {
        switch (value)
        {
            case "True":
                // An empty name is refused: a hint object shows for 0.6 seconds and the panels
                // stay as they are.
                if (inputField.text == string.Empty)
                {
                    inputName.SetActive(true);
                    // Invoke finds OnCloseInputName by its name string, so renaming that method
                    // stops the hint from hiding.
                    Invoke("OnCloseInputName", 0.6f);
                }
                else
                {
                    nameInit.OnChangeName(inputField.text);
                    editMode.SetActive(true);
                    changeNameBG.SetActive(false);
                }
                break;
            case "False":
                editMode.SetActive(true);
                changeNameBG.SetActive(false);
                break;
            default:
                break;
        }
    }
    void OnCloseInputName()
    {
        inputName.SetActive(false);
    }
}
