/*
 * Opens the save dialog and closes the quit dialog when SaveSelectBG is invoked, and sets `a` on
 * the SaveSucceededPanel found at Start.
 */
using UnityEngine;
/// <summary>
/// 保存和退出的UI
/// </summary>
public class SaveExit : MonoBehaviour
{
    public GameObject saveSelectBG;
    public GameObject quitSelectBG;
    public SaveSelect SaveSelect;
    private SaveSucceededPanel saveSucceededPanel;

    void Start()
    {
        saveSucceededPanel = FindObjectOfType<SaveSucceededPanel>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SaveSelectBG()
    {
        saveSelectBG.SetActive(true);
        // Throws if no SaveSucceededPanel existed in the scene when Start ran.
        saveSucceededPanel.a = true;
        quitSelectBG.SetActive(false);
    }
}
