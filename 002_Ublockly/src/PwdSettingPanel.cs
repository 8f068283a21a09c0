/*
 * Sets a password for the phone stored in PlayerPrefs and registers it through
 * HttpRequset.Register with the fixed nickname "null" and sex "man". On success it records the
 * user id and leaves via LoadScene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 密码设置界面
/// </summary>
public class PwdSettingPanel : MonoBehaviour {

    [SerializeField]
    InputField password;
    [SerializeField]
    InputField verifyPassword;

    /// <summary>
    /// 是否通过验证
    /// </summary>
    bool isPass;

    [SerializeField]
    RectTransform veruftHint;

    void Start() {
        verifyPassword.onEndEdit.AddListener(VerifyPassword);
    }

    /// <summary>
    /// 验证输入的密码是否一样
    /// </summary>
    void VerifyPassword(string pwd)
    {
        if (pwd == password.text)
        {
            isPass = true;

            veruftHint.gameObject.SetActive(false);
        }
        else {
            isPass = false;

            veruftHint.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 确认密码，并提交注册
    /// </summary>
    public void ConfirmAndRegister()
    {
        // Run again so the match flag reflects the current confirm text even if end-edit never
        // fired.
        VerifyPassword(verifyPassword.text);

        bool isStand = password.GetComponent<InputHint>().isStandard;

        if (isStand &&  isPass) {
            
            string account = PlayerPrefs.GetString("accountPhone");

            HttpRequset.Instance.Register(account, password.text, "null","man",SetPasswordSucceed);
        }
    }
    
    public void SetPasswordSucceed(ResultBase msg) {
        Register result = msg as Register;

        if (result.status == 0)
        {
            // This equals password.text when the request was sent, since isPass was true;
            // LoadScene saves it together with the manager's accountPhone.
            RegisterSystemManager.Instance.pwd = verifyPassword.text;

            ProcessController.Instance.SetUseId(result.userId);

            print("开始加载");

            RegisterSystemManager.Instance.LoadScene();
        }
    }
}
