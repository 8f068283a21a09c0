/*
 * Shows the save result raised by MapInfoController.saveSuccess. Return hides it and, when a is
 * true, clears the owned-object list and reloads a scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveSucceededPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject SaveResult;
    [SerializeField]
    private GameObject SaveTextSucceeded;
    [SerializeField]
    private GameObject SaveTextDefeated;

    [HideInInspector]
    public bool a;
    void Start()
    {
        // The event is static, so OnDestroy removes this handler; otherwise a later save would
        // call into a destroyed panel.
        MapInfoController.saveSuccess += SaveResultHint;
    }
    public void SaveResultHint(int i)
    {
        print(gameObject.name);
        SaveResult.SetActive(true);
        // 0 means success; any other value shows the failure text.
        if (i == 0)
            SaveTextSucceeded.SetActive(true);
        else
            SaveTextDefeated.SetActive(true);
    }

    public void Return()
    {
        SaveResult.SetActive(false);

        // Both texts are reset because SaveResultHint only ever enables one.
        SaveTextSucceeded.SetActive(false);
        SaveTextDefeated.SetActive(false);

        if (a)
        {
            a = false;
            ObjectPool.ownObject = new List<GameObject>();

            // 场景重载
            if (!JudgementLoadingMode.Instance.isstudentCode)
            {
                SceneManager.LoadScene("FreeLoading");
            }
            else
            {
                SceneManager.LoadScene("MajorCity");
            }
        }
    }
    private void OnDestroy()
    {
        MapInfoController.saveSuccess -= SaveResultHint;
    }
}
