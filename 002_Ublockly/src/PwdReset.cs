/*
 * Final step of password recovery: once the two entries match and the first passes its InputHint
 * rule, it sends the new password for the phone saved by PwdFindPanel. On success it returns to
 * the login form, where the user signs in with that password.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 密码重置
/// </summary>
public class PwdReset : MonoBehaviour
{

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

    void Start()
    {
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
        else
        {
            isPass = false;

            veruftHint.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 确认密码，并提交重置
    /// </summary>
    public void ConfirmAndRegister()
    {
        bool isStand = password.GetComponent<InputHint>().isStandard;

        // isPass holds the result of the last end-edit on the confirm field and is not recomputed
        // here, so editing the first field afterwards leaves it unchanged.
        if (isStand && isPass)
        {
            string account = RegisterSystemManager.Instance.accountPhone;

            RegisterSystemManager.Instance.pwd = password.text;
            
           HttpRequset.Instance.ResetPwd(account, password.text, SetPasswordSucceed);
        }
    }

    public void SetPasswordSucceed(ResultBase msg)
    {
        ResultBase result = msg;

        // Any non-zero status leaves this panel open and shows no message.
        if (result.status == 0)
        {
            RegisterSystemManager.Instance.PushPanel(UIPanelType.Register);
        }
    }

}
