/*
 * Shows a progress bar while the CodeZhiMA scene loads in the background, starting two seconds
 * after Start, and lets the scene activate only once the bar reaches full.
 */
using UnityEngine;
using UnityEngine.UI;   //必须加上此命名空间后才可以访问到Slider对象
using UnityEngine.SceneManagement;
using System.Collections;
using LE_LevelEditor.UI;

public class FreeLoading : MonoBehaviour {

    [SerializeField]
    Slider progressBar;
    AsyncOperation asyncScene;
    private float sceneProgress;

    void Start()
    {
        Invoke("load", 2);
    }

    void load()
    {
        StartCoroutine(LoadScene());
        print("启动");
    }

    void Update()
    {
        if (asyncScene != null)
        {
            sceneProgress = asyncScene.progress;
            // While allowSceneActivation is false, Unity's async load stops reporting at 0.9, so
            // 0.9 is treated as fully loaded.
            if (sceneProgress >= 0.9f)
            {
                sceneProgress = 1;
            }
        }

        float progress = sceneProgress;
        progressBar.value = progress;
        if (progress >= 1f)
        {
            // Activation is held back until here, so the bar always shows full before the scene
            // switches.
            asyncScene.allowSceneActivation = true;
        }
    }

    IEnumerator LoadScene()
    {
        asyncScene = SceneManager.LoadSceneAsync("CodeZhiMA");
        asyncScene.allowSceneActivation = false;
        yield return asyncScene;
    }
}
