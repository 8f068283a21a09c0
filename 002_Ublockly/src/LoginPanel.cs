/*
 * Chooses the first screen from the phone and password that RegisterSystemManager.LoadScene saved
 * in PlayerPrefs: if both are present, the start panel opens for quick login; otherwise the Login
 * button opens the login form.
 */
using UnityEngine;

/// <summary>
/// 登陆面板
/// </summary>
public class LoginPanel : MonoBehaviour {

	void Start () {
        string phone = PlayerPrefs.GetString("accountPhone",null);
        string pwd = PlayerPrefs.GetString("pwd",null);

        if (phone != string.Empty && pwd != string.Empty)
        {
            RegisterSystemManager.Instance.PushPanel(UIPanelType.Start);
        }
	}

    /// <summary>
    /// 登陆
    /// </summary>
    public void Login() {
        string phone = PlayerPrefs.GetString("accountPhone", null);
        string pwd = PlayerPrefs.GetString("pwd", null);

        print(phone);

        // After a verification-code login the saved password is empty, so this branch opens the
        // login form.
        if (phone == string.Empty || pwd == string.Empty)
        {
            RegisterSystemManager.Instance.PushPanel(UIPanelType.Register);
        }
        else {
            RegisterSystemManager.Instance.PushPanel(UIPanelType.Start);
        }
    }
}
