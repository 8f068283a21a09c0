/*
 * Handles the game-over panel. End shows the panel only while no Blockly program is playing.
 * OnClose hides it. OnTrue clears the active audio clip list and the pool's object list, then
 * reloads FreeLoading or MajorCity depending on whether student code mode is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Over : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}


    /// <summary>
    /// 开启结束游戏面板（将外面的面板状态设为true）
    /// </summary>
    /// <param name="obj">面板</param>
    public void End(GameObject obj)
    {
        // While a Blockly program is playing, the call does nothing and the panel stays hidden.
        if (MonoSingleton<BlocklyUIManager>.Instance.isPlayBlockly)
        {
      
        }
        else
        {
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// 关闭游戏结束面板（将外面的面板状态设为false）
    /// </summary>
    /// <param name="obj">面板</param>
    public void OnClose(GameObject obj)
    {
        obj.SetActive(false);
    }

    /// <summary>
    /// 重置游戏
    /// </summary>
    public void OnTrue()
    {
        // Both lists are replaced before the scene loads, so the reloaded scene does not start
        // with the old clips or objects.
        AudioController.Instance.ActiveAudioClip = new List<AudioClip>();
        ObjectPool.ownObject = new List<GameObject>();
        // Free mode goes back through the FreeLoading scene. Student-code mode reloads MajorCity
        // directly.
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
