using UnityEngine;

/// <summary>
/// 录像导演: 停止录制, 打开选择分享界面 (StartShare 调用).
/// 没有录屏插件: 只记下录制停了, 分享界面出现了.
/// </summary>
public class VideoDirector : MonoBehaviour {

    public bool recStopped;     //录制已停止
    public bool shareShown;     //选择分享界面已出现

    public void RecStop()
    {
        recStopped = true;
        Debug.Log("录制停止");
    }

    public void ShowShare()
    {
        shareShown = true;
        Debug.Log("选择分享界面出现");
    }
}
