using UnityEngine;

/// <summary>
/// 未注册面板
/// </summary>
public class NotRegisterPanel : MonoBehaviour {

    /// <summary>
    /// 退出
    /// </summary>
    public void Exit() {
        RegisterSystemManager.Instance.PopPanel();
    }

    /// <summary>
    /// 去注册
    /// </summary>
    public void Register() {
        // Pop the overlay first so that PushPanel then replaces the panel that was beneath it.
        RegisterSystemManager.Instance.PopPanel();

        RegisterSystemManager.Instance.PushPanel(UIPanelType.NewRegister);
    }
}
