/*
 * Returns to the registration panel by popping the current panel and pushing the Register panel.
 */
using UnityEngine;

public class DoneRegister : MonoBehaviour
{
    /// <summary>
    /// 返回注册面板
    /// </summary>
    public void Back()
    {
        RegisterSystemManager.Instance.PopPanel();
        RegisterSystemManager.Instance.PushPanel(UIPanelType.Register);
    }
}
