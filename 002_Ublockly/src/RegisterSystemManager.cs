/*
 * Owns the panels of the login and registration screens and shows them through a stack: PushPanel
 * replaces the top panel, AddPanel lays one over it, and PopPanel hides the top one. Panels reach
 * it through the lazily found Instance. They also share accountPhone and pwd through it until
 * LoadScene writes them to PlayerPrefs. Start must fill the lookup dictionary before any panel can
 * be shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// 注册登陆直接界面的管理控制
/// </summary>
public class RegisterSystemManager : MonoBehaviour {
    #region Private//私有
    [SerializeField]
    RectTransform LoginPanel;

    [SerializeField]
    RectTransform StartPanel;

    [SerializeField]
    RectTransform RegisterPanel;

    [SerializeField]
    RectTransform PasswordSettingPanel;

    [SerializeField]
    RectTransform PasswordFindPanel;

    [SerializeField]
    RectTransform PasswordResetPanel;

    /// <summary>
    /// 全新注册界面
    /// </summary>
    [SerializeField]
    RectTransform NewRegisterPanel;

    /// <summary>
    /// 新注册的密码设置
    /// </summary>
    [SerializeField]
    RectTransform NewRegPwdSetPanel;

    /// <summary>
    /// 新注册用户信息
    /// </summary>
    [SerializeField]
    RectTransform NewRegInfoPanel;

    /// <summary>
    /// 没有注册时的界面
    /// </summary>
    [SerializeField]
    RectTransform NotRegisterPanel;

    /// <summary>
    /// 错误信息界面
    /// </summary>
    [SerializeField]
    RectTransform ErrorPanel;

    /// <summary>
    /// 完成注册
    /// </summary>
    [SerializeField]
    RectTransform DoneRegister;

    #endregion Private End


    #region Public//共有
    /// <summary>
    /// 手机
    /// </summary>
    public string accountPhone;
    /// <summary>
    /// 密码
    /// </summary>
    public string pwd;
    #endregion Public End


    /// <summary>
    /// 界面栈
    /// </summary>
    Stack<RectTransform> panelStack;

    /// <summary>
    /// 面板字典
    /// </summary>
    Dictionary<UIPanelType, RectTransform> panelDic;


    static RegisterSystemManager _instance;
    /// <summary>
    /// Finds the component in the scene on first use and caches it; later calls return the cached
    /// reference.
    /// </summary>
    public static RegisterSystemManager Instance {
        get {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RegisterSystemManager>();
            }

            return _instance;
        }
    }

    void Start () {
        // Each UIPanelType is added once; Dictionary.Add would throw on a repeated key.
        panelDic = new Dictionary<UIPanelType, RectTransform>();
        panelDic.Add(UIPanelType.Login,LoginPanel);
        panelDic.Add(UIPanelType.Start,StartPanel);
        panelDic.Add(UIPanelType.Register,RegisterPanel);
        panelDic.Add(UIPanelType.PwdSetting,PasswordSettingPanel);
        panelDic.Add(UIPanelType.PwdFind,PasswordFindPanel);
        panelDic.Add(UIPanelType.PwdReset,PasswordResetPanel);

        panelDic.Add(UIPanelType.NewRegister,NewRegisterPanel);
        panelDic.Add(UIPanelType.NewRegPwdSet,NewRegPwdSetPanel);
        panelDic.Add(UIPanelType.NewRegInfo,NewRegInfoPanel);

        panelDic.Add(UIPanelType.NotRegister,NotRegisterPanel);
        panelDic.Add(UIPanelType.Error,ErrorPanel);
        panelDic.Add(UIPanelType.DoneRegister,DoneRegister);

        PushPanel(UIPanelType.Login);
    }

    void Update () {
	
	}

    /// <summary>
    /// 放入界面(先弹出再放入)
    /// </summary>
    public void PushPanel(UIPanelType panelType) {
        if (panelStack == null)
        {
            panelStack = new Stack<RectTransform>();
        }
        // Only the top entry is removed and hidden, and it is not kept beneath the new one, so
        // PopPanel cannot return to it. Example: [Register] followed by AddPanel(NotRegister)
        // gives [Register, NotRegister], both visible; NotRegisterPanel.Register pops back to
        // [Register], then PushPanel(NewRegister) hides Register and leaves [NewRegister].
        if (panelStack.Count > 0)
        {
            RectTransform top = panelStack.Pop();

            top.gameObject.SetActive(false);
        }

        RectTransform panel = panelDic.TryGet(panelType);
        panel.gameObject.SetActive(true);

        panelStack.Push(panel);
    }

    /// <summary>
    /// 放入界面(覆盖式，不放关闭栈顶的界面)
    /// </summary>
    public void AddPanel(UIPanelType panelType) {
        if (panelStack == null)
        {
            panelStack = new Stack<RectTransform>();
        }

        // The panel below stays active, so the new one is drawn over it; when PopPanel later hides
        // this overlay, the panel beneath is still showing without being reactivated.
        RectTransform panel = panelDic.TryGet(panelType);
        panel.gameObject.SetActive(true);

        panelStack.Push(panel);
    }

    /// <summary>
    /// 弹出界面
    /// </summary>
    public void PopPanel()
    {
        if (panelStack == null)
        {
            panelStack = new Stack<RectTransform>();
        }

        if (panelStack.Count <= 0) {
            return;
        }

        // The panel beneath is not reactivated; it is visible only if it was never hidden, as with
        // AddPanel.
        RectTransform panel = panelStack.Pop();

        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 保存账号密码并跳转场景
    /// </summary>
    public void LoadScene() {
        // LoginPanel, StartPanel and PwdSettingPanel read these keys back.
        PlayerPrefs.SetString("accountPhone",accountPhone);
        PlayerPrefs.SetString("pwd",pwd);

        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// 直接加载主场景
    /// </summary>
    public void DirectLoad() {
        // Used after a login with the saved values, so PlayerPrefs are left as they are.
        SceneManager.LoadScene("Loading");
    }
}
