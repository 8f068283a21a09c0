/*
 * Login form with two modes, password and verification code, switched by SelectLoginMode. Each
 * submit path checks both fields with InputHint, sends the request and copies the entered values
 * into RegisterSystemManager. RegisterSucceed then either records the user id and calls LoadScene,
 * which saves those values to PlayerPrefs, or adds an overlay panel. Registration and password
 * recovery are reached by replacing this panel on the stack.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 登陆界面
/// </summary>
public class RegisterPanel : MonoBehaviour {

    [SerializeField]
    RectTransform pwdPanel;

    /// <summary>
    /// 密码登陆的手机号输入框
    /// </summary>
    [SerializeField]
    InputField pwdMobNum;

    /// <summary>
    /// 密码框
    /// </summary>
    [SerializeField]
    InputField pwdValue;

    [SerializeField]
    RectTransform vcPane;

    /// <summary>
    /// 验证码登陆的手机号输入框
    /// </summary>
    [SerializeField]
    InputField vcMobNum;

    /// <summary>
    /// 验证码框
    /// </summary>
    [SerializeField]
    InputField vcCode;

    /// <summary>
    /// 账号
    /// </summary>
    string ACCOUNT;

    /// <summary>
    /// 密码
    /// </summary>
    string PASSWORD;

    RectTransform currentPanel;

    void Start () {

    }

    void Update () {

    }

    /// <summary>
    /// 选择登陆模式
    /// </summary>
    public void SelectLoginMode(int value) {
        RectTransform temp = null;
        switch (value) {
            case 1:
                temp = pwdPanel;
                break;
            case 2:
                temp = vcPane;
                break;
        }

        // Example: with nothing shown yet, 1 shows pwdPanel; 2 then hides it and shows vcPane; a
        // second 2, or any value other than 1 and 2, changes nothing.
        if (temp == null || temp == currentPanel) {
            return;
        }

        if (currentPanel != null)
        {
            currentPanel.gameObject.SetActive(false);
        }

        currentPanel = temp;

        currentPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 密码登陆
    /// </summary>
    public void PosswordRegiste() {
        bool isPhone = pwdMobNum.GetComponent<InputHint>().isStandard;
        bool isPwd = pwdValue.GetComponent<InputHint>().isStandard;

        if (isPhone && isPwd)
        {
            // The "mobile" argument is passed as it is; StartPanel sends the same value when it
            // logs in with the saved credentials.
            HttpRequset.Instance.PassworldLogin(pwdMobNum.text,pwdValue.text,"mobile",RegisterSucceed);

            GetAccountPossword(pwdMobNum,pwdValue);
        }
    }

    /// <summary>
    /// 获取验证码
    /// </summary>
    public void GetVerifyCode() {
        bool isStand = vcMobNum.GetComponent<InputHint>().isStandard;
        if (isStand) {
            // This panel sends request type "1"; the countdown on its child VerifyCodeTime starts
            // right after the call.
            HttpRequset.Instance.GetVerifyCode(vcMobNum.text, "1", VerifyCodeResult);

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
            HttpRequset.Instance.VerifyRegiste(vcMobNum.text, vcCode.text, RegisterSucceed);

            // The code is first copied as pwd and then cleared below, so a code login saves an
            // empty password; on the next launch LoginPanel therefore opens this form instead of
            // the start panel.
            GetAccountPossword(vcMobNum, vcCode);
            //验证码不是密码，不保存
            RegisterSystemManager.Instance.pwd = string.Empty;
        }
    }


    /// <summary>
    /// 前往注册界面
    /// </summary>
    public void Register() {
        RegisterSystemManager.Instance.PushPanel(UIPanelType.NewRegister);
    }

    /// <summary>
    /// 保存密码和账号
    /// </summary>
    /// <param name="mob"></param>
    /// <param name="pwd"></param>
    void GetAccountPossword(InputField mob, InputField pwd)
    {
        // ACCOUNT and PASSWORD keep a copy on this panel; LoadScene writes out only the manager
        // fields.
        ACCOUNT = mob.text;
        PASSWORD = pwd.text;

        RegisterSystemManager.Instance.accountPhone = ACCOUNT;
        RegisterSystemManager.Instance.pwd = PASSWORD;
    }

    /// <summary>
    /// 忘记密码
    /// </summary>
    public void ForgetPossword() {
        RegisterSystemManager.Instance.PushPanel(UIPanelType.PwdFind);
    }

    /// <summary>
    /// 登陆结果回调
    /// </summary>
    public void RegisterSucceed(ResultBase msg) {
        Login login = msg as Login;

        if (login.status == 0)
        {
            ProcessController.Instance.SetUseId(login.userId);

            RegisterSystemManager.Instance.LoadScene();
        }

        if (login.status == -1) {
            RegisterSystemManager.Instance.AddPanel(UIPanelType.NotRegister);
        }

        // Statuses other than 0, -1, -2 and -3 produce no panel and no message.
        if (login.status == -2 || login.status == -3)
        {
            RegisterSystemManager.Instance.AddPanel(UIPanelType.Error);
        }
    }


    /// <summary>
    /// 验证验证码的回调
    /// </summary>
    /// <param name="msg"></param>
    public void VerifyCodeResult(ResultBase msg)
    {
        ResultBase result = msg;

        // Only -1 is handled; other failures of the code request show nothing.
        if (result.status == -1)
        {
            //未注册
            RegisterSystemManager.Instance.AddPanel(UIPanelType.NotRegister);
        }
    }

}
