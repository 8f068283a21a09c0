/*
 * Shows the user's profile fields and sends panel changes through the UserSystem singleton. Amend
 * opens the settings panel, and Exit pushes an empty key, which only hides the current panel.
 * Logout loads build scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class InfoPanel : MonoBehaviour {
    [SerializeField]
    private Text writeName;
    [SerializeField]
    private Text nickname;
    [SerializeField]
    private Text sex;
    [SerializeField]
    private Text age;
    [SerializeField]
    private Text phoneNumber;
    // Use this for initialization
    void Start () {
		
	}
    /// <summary>
    /// writeName shows the real name, nickname the nickname. Any sex other than "man" shows the female label.
    /// </summary>
    public virtual void Init(UserInfo info)
    {
        writeName.text = info.name;
        nickname.text = info.nickname;
        if (info.sex == "man")
        {
            sex.text = "男";
        }
        else
        {
            sex.text = "女";
        }
        // Age is always shown as the no-value label.
        age.text = "无";
        // The phone number comes from PlayerPrefs rather than UserInfo; an absent key gives an
        // empty string.
        phoneNumber.text = PlayerPrefs.GetString("accountPhone");
    }
    public void Amend()
    {
        MonoSingleton<UserSystem>.Instance.PushPanel("infoSettingPanel");
    }
    public void Logout()
    {
        SceneManager.LoadScene(0);
        
    }
    public void Exit()
    {
        MonoSingleton<UserSystem>.Instance.PushPanel(string.Empty);
    }
    /// <summary>
    /// Called by UserSystem.UpdateInfo after the server accepts a name change.
    /// </summary>
    public void UpdateName(string name)
    {
        nickname.text = name;
    }
}
