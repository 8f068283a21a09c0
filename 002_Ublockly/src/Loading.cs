/*
 * Two seconds after Start, requests the user's info and starts loading MajorCity in the background
 * with activation held back. Each frame the bar shows the sum of half the scene progress, the
 * user-info step, and ProcessController's HttpRequestProcess. The scene is activated when that sum
 * reaches 5. A successful user-info reply stores the info and starts ProcessController's further
 * requests.
 */
using UnityEngine;
using UnityEngine.UI;   //必须加上此命名空间后才可以访问到Slider对象
using UnityEngine.SceneManagement;
using System.Collections;

public class Loading : MonoBehaviour
{
    [SerializeField]
    Slider progressBar;
    AsyncOperation asyncScene;
    private float sceneProgress;
    private float getInfoProgress;
    public float speed;
    public Text text;

    void Start()
    {
        Invoke("load", 2);
    }

    void load()
    {
        //获取用户信息，然后开启场景加载
        string NasId = ProcessController.Instance.UserId;
        HttpRequset.Instance.GetUserInfo(NasId,GetInfoResult);
        StartCoroutine(LoadScene());
        print("启动");
    }

    void Update()
    {
        if (asyncScene != null)
        {
            // Unity's async load stops at 0.9 while activation is held back, so 0.9 is counted as
            // done.
            sceneProgress = asyncScene.progress;
            if (sceneProgress >= 0.9f)
            {
                sceneProgress = 1;
            }
        }

        // The scene adds at most 0.5 and the user info adds 0.5. So HttpRequestProcess must reach
        // 4 for the total to hit 5, for example 0.5 + 0.5 + 4 = 5.
        float progress = sceneProgress/2 +  getInfoProgress + ProcessController.Instance.HttpRequestProcess;
        progressBar.value = progress;
        if (progress >= 5)
        {
            asyncScene.allowSceneActivation = true;
        }
    }

    IEnumerator LoadScene()
    {
        asyncScene = SceneManager.LoadSceneAsync("MajorCity");
        asyncScene.allowSceneActivation = false;
        yield return asyncScene;
    }

    public void GetInfoResult(ResultBase msg)
    {
        UserInfo userInfo = (msg) as UserInfo;
        // A non-zero status re-sends the same request at once, with no retry limit. The progress
        // stays where it is until a reply succeeds.
        if (userInfo.status == 0)
        {
            ProcessController.Instance.SetInfo(userInfo);
            getInfoProgress = 0.5f;
        }
        else
        {       
            print("加载失败");
            string NasId = ProcessController.Instance.UserId;
            HttpRequset.Instance.GetUserInfo(NasId, GetInfoResult);
            return;
        }
        // The follow-up requests start only after SetInfo has stored the user info.
        ProcessController.Instance.HttpRequsts();
    }

}
