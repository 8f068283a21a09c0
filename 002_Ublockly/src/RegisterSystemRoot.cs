using UnityEngine;

public class RegisterSystemRoot : MonoBehaviour {

    void Start() {
        

    }

    // Update is called once per frame  
    void Update () {
    }

    /// <summary>  
    /// 按下按键Push某个UIPanel  
    /// 不使用泛型的原因是：UnityEvent在Inspector面板中未监听Method时，  
    /// 无法选择带泛型的方法，因此这里通过传入字符串的方式让UnityEditor能够在列  
    /// 表中显示该方法  
    /// </summary>  
    public void OnPushPanel(string panelTypeString) {
        // Enum.Parse is case-sensitive and throws on a name that is no UIPanelType member, so the
        // Inspector string must match exactly.
        UIPanelType panelType = (UIPanelType)System.Enum.Parse(typeof(UIPanelType), panelTypeString);
        RegisterSystemManager.Instance.PushPanel(panelType);
    } 
}
