/*
 * First step of password recovery: requests a code with type "2", then checks phone and code
 * together. On success the phone goes into RegisterSystemManager.accountPhone for PwdReset to use,
 * and the reset panel replaces this one. Failures are added as overlays with this form left
 * underneath.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 密码找回界面
/// </summary>
public class PwdFindPanel : MonoBehaviour {

    /// <summary>
    /// 电话号
    /// </summary>
    [SerializeField]
    InputField vcMobNum;

    /// <summary>
    /// 验证码
    /// </summary>
    [SerializeField]
    InputField vcCode;
	
	void Start () {
        
	}

    void Update () {
	   
	}

    /// <summary>
    /// 获取验证码
    /// </summary>
    public void GetVerifyCode() {
        bool isStand = vcMobNum.GetComponent<InputHint>().isStandard;
        if (isStand) {
            HttpRequset.Instance.GetVerifyCode(vcMobNum.text, "2", VerifyCodeResult);

            transform.GetComponentInChildren<VerifyCodeTime>().StartTime();
        }
    }

    /// <summary>
    /// 验证电话号码和验证码
    /// </summary>
    public void VerifyRegiste() {
        bool isPhone = vcMobNum.GetComponent<InputHint>().isStandard;
        bool isCode = vcCode.GetComponent<InputHint>().isStandard;

        if (isPhone && isCode)
        {
            HttpRequset.Instance.VerifyRegiste(vcMobNum.text, vcCode.text, ConfirmAndNext);
        }
    }

    /// <summary>
    /// 验证验证码的回调
    /// </summary>
    /// <param name="msg"></param>
    public void VerifyCodeResult(ResultBase msg)
    {
        ResultBase result = msg;
        
        // A failed code request is only logged; the user sees no panel.
        if (result.status != 0)
        {
            Debug.LogError(result.msg);
        }
    }

    /// <summary>
    /// 确认登陆，并进入下一步
    /// </summary>
    /// <param name="msg"></param>
    public void ConfirmAndNext(ResultBase msg)
    {
        Login login = msg as Login;

        if (login.status == 0)
        {
            // PwdReset reads this value when it submits the new password, so it must be set before
            // the push.
            RegisterSystemManager.Instance.accountPhone = vcMobNum.text;

            RegisterSystemManager.Instance.PushPanel(UIPanelType.PwdReset);
        }

        if (login.status == -1)
        {
            RegisterSystemManager.Instance.AddPanel(UIPanelType.NotRegister);
        }

        // Here -3 counts as an error, whereas NewRegisterPanel treats -3 like -1 and shows
        // DoneRegister.
        if (login.status == -2 || login.status == -3)
        {
            RegisterSystemManager.Instance.AddPanel(UIPanelType.Error);
        }
    }
}
