
/// <summary>
/// 界面类型 (RegisterSystemRoot.OnPushPanel 按名字解析)
/// </summary>
public enum UIPanelType
{
    /// <summary>
    /// Login is 0 and each later member is one more, so default(UIPanelType) is Login.
    /// </summary>
    Login,
    Start,
    Register,
    PwdSetting,
    PwdFind,
    PwdReset,
    NewRegister,
    NewRegPwdSet,
    NewRegInfo,
    NotRegister,
    Error,
    DoneRegister,
    MajorCityPanel,
    HomeWorkPanel,
    NoticePanel,
    AnswerPanel,
    CoursePanel,
}
