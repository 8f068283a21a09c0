using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 错误信息界面
/// </summary>
public class ErrorPanel : MonoBehaviour {

    /// <summary>
    /// 返回界面
    /// </summary>
    public void Back() {
        // Removes only the top of the stack, so a panel this error was overlaid on with AddPanel
        // stays visible.
        RegisterSystemManager.Instance.PopPanel();
    }
}
