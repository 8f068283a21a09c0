/*
 * Edits the user's name. Save sends it to the server only when the input's InputHint marks it
 * valid. On status 0 the callback updates UserSystem's name displays and returns to the info
 * panel. The sex dropdown only updates _sex.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class InfoSettingPanel : MonoBehaviour {
    [SerializeField]
    private InputField name;
    [SerializeField]
    private Dropdown sex;
    [SerializeField]
    private InfoPanel info;

    private string newName;
    private string _sex;
	// Use this for initialization
	void Start () {
        sex.onValueChanged.AddListener(SexSet);
        _sex = "保密";
	}
    /// <summary>
    /// Dropdown index 0, 1 or 2 selects the undisclosed, male or female label; any other index
    /// keeps the current value.
    /// </summary>
    void SexSet(int i)
    {
        switch (i)
        {
            case 0:
                _sex = "保密";
                break;
            case 1:
                _sex = "男";
                break;
            case 2:
                _sex = "女";
                break;
            default:
                break;
        }
    }
	public void Save()
    {
        bool isConfirm = name.GetComponent<InputHint>().isStandard;
        if (isConfirm)
        {
            // Kept for the callback, which receives only the result and not the sent text.
            newName = name.text;
            HttpRequset.Instance.UpdateInfo(ProcessController.Instance.UserId, name.text, ResultAys);
        }

    }
    public void Cancel()
    {
        MonoSingleton<UserSystem>.Instance.PushPanel("infoPanel");
    }
    public void ResultAys(ResultBase msg)
    {
        ResultBase message = msg;
        // Only status 0 changes anything; on any other status the settings panel stays open.
        if (message.status == 0)
        {
            MonoSingleton<UserSystem>.Instance.UpdateInfo(newName);
            MonoSingleton<UserSystem>.Instance.PushPanel("infoPanel");
        }
    }
}
