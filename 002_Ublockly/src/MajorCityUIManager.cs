/*
 * Switches the main-city UI between panels held in a stack. Start maps five panel types to their
 * serialized RectTransforms and shows the main city panel. PushPanel hides and removes the current
 * top before showing the new panel, AddPanel shows a panel above the current top, and PopPanel
 * hides and removes the top. Other scripts reach it through Instance, which finds the scene object
 * on first use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Linq;
using DG.Tweening;
using System;

public class MajorCityUIManager : MonoBehaviour {

    [SerializeField]
    private RectTransform MajorCityPanel;

    [SerializeField]
    private RectTransform InfoPanel;

    [SerializeField]
    private RectTransform InfoSettingPanel;

    [SerializeField]
    private RectTransform HomeWorkPanel;

    [SerializeField]
    private RectTransform NoticePanel;

    [SerializeField]
    private RectTransform AnswerPanel;

    [SerializeField]
    private RectTransform LevelChoosePanel;

    [SerializeField]
    private RectTransform CoursePanel;

    private Stack<RectTransform> panelStack;

    /// <summary>
    /// Only the five types added in Start are in this map; InfoPanel, InfoSettingPanel and
    /// LevelChoosePanel are serialized but not registered.
    /// </summary>
    private Dictionary<UIPanelType, RectTransform> panelDic;

    private static MajorCityUIManager _instance;

    public static MajorCityUIManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<MajorCityUIManager>();
            return _instance;
        }
    }

    // Use this for initialization
    void Start ()
    {
        panelDic = new Dictionary<UIPanelType,RectTransform>();
        panelDic.Add(UIPanelType.MajorCityPanel, MajorCityPanel);
        panelDic.Add(UIPanelType.HomeWorkPanel, HomeWorkPanel);
        panelDic.Add(UIPanelType.NoticePanel, NoticePanel);
        panelDic.Add(UIPanelType.AnswerPanel, AnswerPanel);
        panelDic.Add(UIPanelType.CoursePanel, CoursePanel);
        PushPanel(UIPanelType.MajorCityPanel);
    }
	
    public void PushPanel(UIPanelType panelType)
    {
        // The stack is created by whichever of the three panel methods runs first.
        if (panelStack == null)
            panelStack = new Stack<RectTransform>();

        if (panelStack.Count > 0)
        {
            // Only one panel is popped, so after AddPanel stacks two, the lower one stays visible
            // and in the stack.
            RectTransform panelBottom = panelStack.Pop();
            panelBottom.gameObject.SetActive(false);
        }
        RectTransform panelTop = panelDic.TryGet(panelType);
        panelTop.gameObject.SetActive(true);
        panelStack.Push(panelTop);
    }

    public void AddPanel(UIPanelType panelType)
    {
        if (panelStack == null)
            panelStack = new Stack<RectTransform>();

        RectTransform panelTop = panelDic.TryGet(panelType);
        panelTop.gameObject.SetActive(true);
        panelStack.Push(panelTop);
    }

    public void PopPanel()
    {
        if (panelStack == null)
            panelStack = new Stack<RectTransform>();
        if (panelStack.Count <= 0)
            return;
        RectTransform panelTop = panelStack.Pop();
        panelTop.gameObject.SetActive(false);
    }
}
