/*
 * Shows one of two hint objects, chosen by the string "shuru" or "chongfu". After one second it
 * hides both and deactivates its own GameObject, so a caller must activate it before each call.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 提示命
/// </summary>
public class TiShi : MonoBehaviour {

    public GameObject shuru;         //提示为输入
    public GameObject chongfu;       //提示重复命名

    void Start () {
		
	}
	
	void Update () {
		
	}

    /// <summary>
    /// 等待1f秒
    /// </summary>
    /// <param name="name">接收的预制体</param>
    public void OnRecive(string name)
    {
        switch (name)
        {
            case "shuru":
                shuru.SetActive(true);
                break;
            case "chongfu":
                chongfu.SetActive(true);
                break;
        }
        // Any other string shows nothing, but the one-second hide still runs. Each call schedules
        // its own OnEnd.
        Invoke("OnEnd", 1f);
    }

    /// <summary>
    /// 恢复预制体状态
    /// </summary>
    public void OnEnd()
    {
        shuru.SetActive(false);
        chongfu.SetActive(false);
        gameObject.SetActive(false);
    }
}
