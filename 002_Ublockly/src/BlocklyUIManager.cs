using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 积木界面的管理: 积木是否在运行, 运行和停止时的事件, 交给积木界面的声音列表和触发标签列表.
/// </summary>
public class BlocklyUIManager : MonoSingleton<BlocklyUIManager>
{
    public delegate void BlocklyStateEvent();

    /// <summary>积木正在运行</summary>
    public bool isPlayBlockly;
    public event BlocklyStateEvent BlocklyPlayEvent;
    public event BlocklyStateEvent BlocklyStopEvent;
    /// <summary>运行时显示的停止按钮</summary>
    public GameObject stop;

    /// <summary>积木里能用的声音</summary>
    public List<AudioClip> AudioList = new List<AudioClip>();
    /// <summary>积木里能用的触发标签</summary>
    public List<string> TriggerList = new List<string>();

    /// <summary>
    /// 更新声音列表 (null: 列表不变)
    /// </summary>
    public void RefreshAuidoList(List<AudioClip> audios)
    {
        if (audios != null)
        {
            AudioList = new List<AudioClip>(audios);
        }
    }

    /// <summary>
    /// 更新触发标签列表 (null: 列表不变)
    /// </summary>
    public void RefreshTriggerList(List<string> triggers)
    {
        if (triggers != null)
        {
            TriggerList = new List<string>(triggers);
        }
    }

    /// <summary>
    /// 运行积木
    /// </summary>
    public void Play()
    {
        isPlayBlockly = true;
        BlocklyPlayEvent?.Invoke();
    }

    /// <summary>
    /// 停止积木
    /// </summary>
    public void Stop()
    {
        isPlayBlockly = false;
        BlocklyStopEvent?.Invoke();
    }
}
