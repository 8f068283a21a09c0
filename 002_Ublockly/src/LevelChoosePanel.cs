/*
 * Records a chosen level and returns to the main city panel on Close. BeginExploer returns at once
 * while chooseLevel is 0, its value before any ChooseLevel call.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelChoosePanel : MonoBehaviour
{
    int GameCopyCount;
    int CurrentGameCopy;
    int chooseLevel;
    public void InitializePanel()
    {

    }
    public void ChooseLevel(int level)
    {
        chooseLevel = level;
    }
    public void BeginExploer()
    {
        if (chooseLevel == 0)
            return;
    }
    public void RandomExplore()
    {
        Random.Range(0, 10);
    }
    public void LastChapter()
    {

    }
    public void NextChapter()
    {

    }
    public void Close()
    { 
        MajorCityUIManager.Instance.PushPanel(UIPanelType.MajorCityPanel);
    }
}
