/*
 * Second step of new registration: checks that the two password entries match and that the first
 * meets its InputHint length rule. It then hands the password to RegisterSystemManager and moves
 * to the profile step, where NewegInfoPanel sends it along with the phone stored earlier.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新注册用户密码设置
/// </summary>
public class NewRegPwdSetPanel : MonoBehaviour {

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
    /// 确认密码，并进入下一步
    /// </summary>
    public void ConfirmAndRegister()
    {
        // The match is checked again here, so a mismatch is caught even when the confirm field
        // never fired end-edit.
        VerifyPassword(verifyPassword.text);

        bool isStand = password.GetComponent<InputHint>().isStandard;

        if (isStand &&  isPass) {

            RegisterSystemManager.Instance.pwd = password.text;

            RegisterSystemManager.Instance.PushPanel(UIPanelType.NewRegInfo);
        }
    }
}
