/*
 * Holds the run state of the block programs and the option lists that the block web page shows in
 * its dropdowns. Play saves the map, starts the camera object, attaches each pooled object's
 * blocks through ShowCode, then starts the level and raises BlocklyPlayEvent. Stop stops the level
 * before the camera and map are restored, and raises BlocklyStopEvent last. The Refresh methods
 * turn audio clips, trigger tags or a target's animations into label and value pairs, and they
 * assign these to a SceneInfo array in the page through WebCtrl.EvaluateJavaScript.
 */
using System;
using System.Collections.Generic;
using CodeWorld;
using DORRITOR.Runtime;
using Ublockly;
using UnityEngine;

/// <summary>
/// 积木界面的管理: 积木是否在运行, 运行和停止 (关卡开始: 各物体装上自己的积木; 停止: 积木停下, 地图和相机物体回到运行前),
/// 运行和停止时的事件, 交给积木界面 (网页) 的声音列表, 动画列表和触发标签列表.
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
    /// <summary>积木界面的网页</summary>
    public WebCtrl webCtrl;

    /// <summary>关卡: 各物体的积木读它 (状态 "LevelManager"), 关卡开始后才动作</summary>
    public LevelManager levelManager = new LevelManager();

    /// <summary>积木里能用的声音</summary>
    public List<AudioClip> AudioList = new List<AudioClip>();
    /// <summary>积木里能用的触发标签</summary>
    public List<string> TriggerList = new List<string>();

    void Update()
    {
        // 相机射线检测 (积木 "相机发射射线", "被看到") 不是组件, 由这里每帧推动
        Singleton<CameraRaycastTool>.Instance.Update();
    }

    /// <summary>
    /// 更新声音列表 (null: 列表不变), 交给网页: 声音积木的下拉框 (名字, 序号)
    /// </summary>
    public void RefreshAuidoList(List<AudioClip> audios)
    {
        if (audios != null)
        {
            // A copy is kept, so later changes to the caller's list do not reach AudioList.
            // Passing null resends the current list.
            AudioList = new List<AudioClip>(audios);
        }
        List<string[]> options = new List<string[]>();
        for (int i = 0; i < AudioList.Count; i++)
        {
            // The value for each clip is its index as text, so the third clip gives [name, "2"]
            // and the page refers to clips by position in AudioList.
            options.Add(new[] { AudioList[i].name, i.ToString() });
        }
        SendOptions("audioList", options, null);
    }

    /// <summary>
    /// 更新触发标签列表 (null: 列表不变), 交给网页: 触发标签积木的下拉框
    /// </summary>
    public void RefreshTriggerList(List<string> triggers)
    {
        if (triggers != null)
        {
            TriggerList = new List<string>(triggers);
        }
        List<string[]> options = new List<string[]>();
        for (int i = 0; i < TriggerList.Count; i++)
        {
            options.Add(new[] { TriggerList[i], TriggerList[i] });
        }
        SendOptions("triListThrough", options, null);
    }

    /// <summary>
    /// 物体 (和子物体) 上的动画交给网页: 动画积木的下拉框; 网页收下后回调
    /// </summary>
    public void RefreshAnimList(GameObject target, Action callBack)
    {
        List<string[]> options = new List<string[]>();
        // Only the first Animation found on the target or its children is listed. With none found,
        // an empty list is still sent.
        Animation animation = target.GetComponentInChildren<Animation>();
        if (animation != null)
        {
            foreach (AnimationState state in animation)
            {
                options.Add(new[] { state.name, state.name });
            }
        }
        // The script's string result is discarded, and callBack is invoked without it.
        SendOptions("animList", options, x => callBack());
    }

    /// <summary>
    /// 网页上积木下拉框的选项: SceneInfo.listName = [["名字","值"],...]
    /// </summary>
    void SendOptions(string listName, List<string[]> options, Action<string> callBack)
    {
        List<string> items = new List<string>();
        foreach (string[] option in options)
        {
            // Two clips named a and b give SceneInfo.audioList = [["a","0"],["b","1"]];
            items.Add("[\"" + option[0] + "\",\"" + option[1] + "\"]");
        }
        webCtrl.EvaluateJavaScript("SceneInfo." + listName + " = [" + string.Join(",", items) + "];", callBack);
    }

    /// <summary>
    /// 运行积木: 地图记下各物体的位置, 相机物体记下位置并带上主相机; 各物体装上自己的积木
    /// (正在编辑的物体用网页上的积木), 关卡开始
    /// </summary>
    public void Play()
    {
        isPlayBlockly = true;
        // The map state is saved before any blocks are attached, so Stop can restore positions
        // from before the run.
        MapController.Instance.SaveState();
        if (ObjectPool.objCamera != null)
        {
            ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().RunBlockly();
        }
        foreach (GameObject obj in ObjectPool.ownObject)
        {
            if (obj == null)
            {
                continue;
            }
            Blockly blockly = obj.GetComponent<Blockly>();
            if (blockly == null)
            {
                continue;
            }
            // 装过的积木先停下: ShowCode 换上新的, 旧的在帧尾才移除, 不能让它们也跑这一帧
            foreach (DynamicUBlockBehaviour old in obj.GetComponents<DynamicUBlockBehaviour>())
            {
                old.enabled = false;
            }
            if (blockly == Blockly.current)
            {
                MonoSingleton<ShowCode>.Instance.GetCode(blockly);
            }
            else if (!string.IsNullOrEmpty(blockly.blocklyCode))
            {
                // Objects other than the one being edited run their stored code, and an object
                // whose code is empty gets no new blocks.
                MonoSingleton<ShowCode>.Instance.RunCode(blockly.blocklyCode, obj);
            }
        }
        // The level starts only after every pooled object has been given its blocks.
        levelManager.StartLevel();
        BlocklyPlayEvent?.Invoke();
    }

    /// <summary>
    /// 停止积木: 关卡停止 (积木停下, 重新等待开始), 相机物体和地图上的物体回到运行前
    /// </summary>
    public void Stop()
    {
        isPlayBlockly = false;
        levelManager.StopLevel();
        if (ObjectPool.objCamera != null)
        {
            ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().StopBlockly();
        }
        if (MapController.Instance.inRunning)
        {
            MapController.Instance.RecoverState();
        }
        BlocklyStopEvent?.Invoke();
    }
}
