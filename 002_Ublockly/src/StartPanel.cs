/*
 * Quick login with the phone and password saved in PlayerPrefs. The start button is disabled while
 * the request is pending and is turned back on by the callback, which loads the next scene
 * directly on success and falls back to the login form otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartPanel : MonoBehaviour {

    [SerializeField]
    Button startButton;

	/// <summary>
    /// 开始登陆
    /// </summary>
	public void StartLogin () {
        string account = PlayerPrefs.GetString("accountPhone",null);
        string pwd = PlayerPrefs.GetString("pwd",null);

        HttpRequset.Instance.PassworldLogin(account,pwd,"mobile",RegisteResult);
        startButton.interactable = false;
	}

    /// <summary>
    /// 切换账号
    /// </summary>
    public void SwitchAccount() {
        RegisterSystemManager.Instance.PushPanel(UIPanelType.Register);
    }

    public void RegisteResult(ResultBase msg) {
        startButton.interactable = true;
        Login login = msg as Login;

        if (login.status != 0)
        {
            RegisterSystemManager.Instance.PushPanel(UIPanelType.Register);
        }
        else
        {
            ProcessController.Instance.SetUseId(login.userId);

            // DirectLoad skips saving again, since these credentials were read from PlayerPrefs.
            RegisterSystemManager.Instance.DirectLoad();
        }
    }
}
