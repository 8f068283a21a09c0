/*
 * Switches between the profile and profile-settings panels and keeps the header nickname in step.
 * Panels are looked up by key in panelDic, which Start fills, so PushPanel needs Start to have
 * run. DictionaryExtension.TryGet reads a dictionary without throwing on a missing key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UserSystem : MonoSingleton<UserSystem>
{
    [SerializeField]
    private GameObject infoPanel;
    [SerializeField]
    private GameObject infoSettingPanel;
    [SerializeField]
    private GameObject InfoPanel_School;
    [SerializeField]
    private Text name;
    private Stack<GameObject> panelStack;
    private Dictionary<string, GameObject> panelDic;



    // Use this for initialization
    void Start () {
        panelDic = new Dictionary<string, GameObject>();
        panelDic.Add("infoSettingPanel", infoSettingPanel);
        panelDic.Add("infoPanel",infoPanel);
        
        infoPanel.GetComponent<InfoPanel>().Init(ProcessController.Instance.userInfo);
        name.text = ProcessController.Instance.userInfo.nickname;
    }
    /// <summary>
    /// 隐藏当前页面并推入栈中，显示新页面
    /// </summary>
    public void PushPanel(string key)
    {
        if (panelStack == null)
        {
            panelStack = new Stack<GameObject>();
        }
        // Every push is preceded by a pop, so the stack holds at most one panel and this hides
        // whichever panel is showing.
        if (panelStack.Count > 0)
        {
            GameObject topPanel = panelStack.Pop();
            topPanel.SetActive(false);
        }
        // An unknown key, such as the empty string from InfoPanel.Exit, leaves no panel shown.
        if (panelDic.ContainsKey(key))
        {
            GameObject panel = panelDic.TryGet(key);
            panel.SetActive(true);
            panelStack.Push(panel);
        }
    }
    public void ShowUserInfo()
    {
        PushPanel("infoPanel");
    }
    public void UpdateInfo(string tempName)
    {
        // Updates both the profile panel's nickname and the header.
        panelDic.TryGet("infoPanel").GetComponent<InfoPanel>().UpdateName(tempName);
        name.text = tempName;
    }
    
}

public static class DictionaryExtension
{
    public static TValue TryGet<TKey, TValue> (this Dictionary<TKey, TValue> dict, TKey key)
    {
        TValue value;
        // A missing key leaves value as default(TValue), e.g. null for GameObject, where the
        // indexer would throw KeyNotFoundException.
        dict.TryGetValue(key, out value);
        return value;
    }
}
