/*
 * First step of new registration: requests a code for the entered phone, then submits phone and
 * code together. On success the phone is stored in RegisterSystemManager.accountPhone and the
 * password step replaces this panel. Other results are added as overlays with AddPanel, so this
 * form stays visible beneath them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新注册信息填写
/// </summary>
public class NewRegisterPanel : MonoBehaviour {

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
            // This panel sends request type "3"; the login and password-recovery panels send "1"
            // and "2".
            HttpRequset.Instance.GetVerifyCode(vcMobNum.text, "3", VerifyCodeResult);

            // Expects a VerifyCodeTime among this panel's children; its countdown starts right
            // after the request call.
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

        if (result.status == -1)
        {
            //未注册
            RegisterSystemManager.Instance.AddPanel(UIPanelType.NotRegister);
        }

        if (result.status == -2)
        {
            RegisterSystemManager.Instance.AddPanel(UIPanelType.Error);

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

        // Status -1 or -3 from the code check opens the DoneRegister overlay instead of
        // continuing; statuses other than 0, -1, -2 and -3 do nothing.
        if (login.status == -3 || login.status == -1) {
            RegisterSystemManager.Instance.AddPanel(UIPanelType.DoneRegister);
        }
        
        if (login.status == 0)
        {
            // The phone is stored before the push because NewegInfoPanel reads it from the manager
            // when it registers.
            RegisterSystemManager.Instance.accountPhone = vcMobNum.text;
            RegisterSystemManager.Instance.PushPanel(UIPanelType.NewRegPwdSet);
        }
        
        if (login.status == -2)
        {
            RegisterSystemManager.Instance.AddPanel(UIPanelType.Error);
        }
    }

}
