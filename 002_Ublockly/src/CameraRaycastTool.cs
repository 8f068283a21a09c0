/*
 * Runs timed gaze triggers. AddCheck registers objects with a dwell time and a callback, and
 * StartRegardent arms detection. Each Update then casts a ray along the forward axis of the
 * tracked camera transform. When the ray stays on the same registered object until the timer
 * reaches that object's time, its callback runs once. A stop event from BlocklyUIManager ends
 * detection and clears every registration, so checks must be added again before the next run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 此脚本用于监听相机实时检测的物体，并当有物体停留规定时间后执行绑定事件
/// </summary>
public class CameraRaycastTool : Singleton<CameraRaycastTool>
{
    private Transform mainCamera;
    /// <summary> 定时器 </summary>
    private float timer;
    /// <summary> 判断是否开始计时 </summary>
    private bool inRegardent = false;
    /// <summary> 射线 </summary>
    Ray ray;
    /// <summary> 碰撞 </summary>
    RaycastHit raycastHit;
    /// <summary> 碰撞到的物体 </summary>
    GameObject target;
    /// <summary>
    /// Object hit by the last ray that hit something; a change of hit object restarts the timer.
    /// </summary>
    GameObject lastTarget;
    /// <summary> 判断是否可触发动作的标志位 </summary>
    bool hasOver = false;
    /// <summary> 存储检测物体的信息 </summary>
    Dictionary<GameObject, CameraRayInfo> CameraCheckInfo;
    /// <summary> 判断是否被初始化 </summary>
    private bool hasInitinal = false;


    /// <summary>
    /// 优先调用初始化，再添加信息
    /// </summary>
    public void Start()
    {
        Initinal();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void Initinal()
    {
        if (hasInitinal)
        {
            return;
        }

        CameraCheckInfo = new Dictionary<GameObject, CameraRayInfo>();
        hasInitinal = true;
        // Requires a camera tagged as main at initialisation; UpdateCamera can later swap in
        // another transform.
        mainCamera = Camera.main.gameObject.transform;
    }
    /// <summary>
    /// 添加物体信息
    /// </summary>
    /// <param name="obj">物体</param>
    /// <param name="time">时间</param>
    /// <param name="checkAction">事件</param>
    public void AddCheck(GameObject obj, float time, Action checkAction)
    {
        if (!hasInitinal)
        {
            Initinal();
        }

        // Dictionary.Add throws if the same object is registered twice before the collection is
        // cleared.
        CameraCheckInfo.Add(obj, new CameraRayInfo(time, checkAction));
        // Removing before adding leaves at most one subscription of this handler, however often
        // AddCheck or StartRegardent is called.
        MonoSingleton<BlocklyUIManager>.Instance.BlocklyStopEvent -= OnBalocklyStop;
        MonoSingleton<BlocklyUIManager>.Instance.BlocklyStopEvent += OnBalocklyStop;
    }
    /// <summary>
    /// 更新当前相机
    /// </summary>
    public void UpdateCamera(Transform camera)
    {
        this.mainCamera = camera;
    }
    /// <summary>
    /// 开始监听
    /// </summary>
    public void StartRegardent()
    {
        if (!hasInitinal)
        {
            Initinal();
        }

        // Seeding with the camera object normally makes the first hit differ from it, so counting
        // starts fresh from that hit.
        lastTarget = mainCamera.gameObject;
        timer = 0;
        inRegardent = true;
        hasOver = false;
        MonoSingleton<BlocklyUIManager>.Instance.BlocklyStopEvent -= OnBalocklyStop;
        MonoSingleton<BlocklyUIManager>.Instance.BlocklyStopEvent += OnBalocklyStop;
    }
    /// <summary>
    /// 结束监听
    /// </summary>
    public void StopRegardent()
    {
        inRegardent = false;
        //清空集合
        CameraCheckInfo = new Dictionary<GameObject, CameraRayInfo>();
    }
    /// <summary>
    /// 检测逻辑
    /// </summary>
    public void Update()
    {
        //若未开始监听则不触发动作
        if (inRegardent == true)
        {
            //判断存储信息的集合中是否存在碰撞到的物体，若存在则执行相应的事件
            timer += Time.deltaTime;
            ray.origin = mainCamera.position;
            ray.direction = mainCamera.forward;

            // With no hit the timer keeps running and lastTarget is kept, so briefly looking into
            // empty space and back at the same object does not restart the count.
            if (Physics.Raycast(ray, out raycastHit))
            {
                target = raycastHit.collider.gameObject;

                // timer was just increased, so it is nonzero unless the frame time is zero.
                if (lastTarget != target && timer != 0)
                {
                    timer = 0;
                    hasOver = false;
                }

                if (hasOver == false)
                {
                    // Example: an object registered with time 2 fires after about two seconds of
                    // continuous gaze; hasOver then blocks repeats until the gaze moves to another
                    // object.
                    if (CameraCheckInfo.ContainsKey(target) && timer >= CameraCheckInfo.TryGet(target).time)
                    {
                        CameraCheckInfo.TryGet(target).action();
                        hasOver = true;
                    }
                }

                lastTarget = target;
            }
        }
    }
    /// <summary>
    /// 脚本停止
    /// </summary>
    private void OnBalocklyStop()
    {
        // Unsubscribing here means the stop event fires this only once per StartRegardent or
        // AddCheck.
        MonoSingleton<BlocklyUIManager>.Instance.BlocklyStopEvent -= OnBalocklyStop;
        StopRegardent();
    }
    /// <summary>
    /// 物体碰撞信息数据结构
    /// </summary>
    public class CameraRayInfo
    {
        /// <summary> 时间 </summary>
        public float time;
        /// <summary> 事件 </summary>
        public Action action;
        public CameraRayInfo(float _time, Action _action)
        {
            time = _time;
            action = _action;
        }
    }
}
