using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class InfoPanel_School : InfoPanel
{
    [SerializeField]
    private Text school;
    [SerializeField]
    private Text className;
    /// <summary>
    /// Only the base fields are filled; school and className stay as authored.
    /// </summary>
    public override void Init(UserInfo info)
    {
        base.Init(info);
    }
    
}
