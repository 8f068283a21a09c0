/*
 * Drives the cruise camera over the active terrain for block programs and the simulator. It
 * handles stepped moves, following an object, looking at a target, timed rotations, and tweened
 * horizontal and vertical steps. Block requests (Move, CameraRotate, RotateTheArrowhead) only
 * store targets and set flags, and FixedUpdate advances them each physics step, firing the stored
 * callback when done. The flags gate each other, so a request returns Skip or Wait while a
 * conflicting action runs. Simulator moves use DOTween with the inMove flag and track
 * currentScale, the height above terrain as a fraction of heightRange. StopBlockly cancels
 * everything and restores the pose saved by RunBlockly.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 巡航相机挂在BuildManager物体上
/// </summary>
public class CruiseCameraCtl : MonoBehaviour
{
    #region 禁用
    private bool inMove = false;
    /// <summary>
    /// Every height-correcting path lifts the camera to at least this much above the sampled
    /// terrain height.
    /// </summary>
    private const float minAltitude = 1;//按比例显示时的最低高度 
    /// <summary>
    /// A currentScale of 1 corresponds to minAltitude + 30 above the terrain.
    /// </summary>
    private const float heightRange = 30f;//高度范围
    /// <summary>
    /// MoveVertical snaps currentScale to steps of 1/10.
    /// </summary>
    private const int intervalNumber = 10;//分为十档
    private Tween tween;
    private Terrain terrain;
    /// <summary>
    /// Computed as (y - terrainHeight - minAltitude) / heightRange; e.g. y 20 over terrain 4 gives
    /// (20 - 4 - 1) / 30 = 0.5.
    /// </summary>
    private float currentScale;//当前高度比例
    #endregion

    private void Awake()
    {

        terrain = Terrain.activeTerrain;
    }

    /// <summary>
    /// Returns the height fraction from the camera's current y. The terrain is sampled under
    /// moveDisTotal, the end point stored by the last stepped move that reached its target, not
    /// under the camera.
    /// </summary>
    public float Initinal()
    {
        terrainHeight = terrain.SampleHeight(new Vector3(moveDisTotal.x, 0, moveDisTotal.z));
        currentScale = (transform.position.y - terrainHeight - minAltitude) / heightRange;
        return currentScale;
    }

    public delegate void BlocklyRotateOver();
    public delegate void ArrowheadRotateOver();
    public delegate void MoevOverCallBack();
    /// <summary>
    /// Collects the callbacks passed to Move; BlocklyMoveOver and StopBlocklyMove invoke it and
    /// then clear it, so each callback runs once.
    /// </summary>
    public event MoevOverCallBack MoveOverEvent;

    /// <summary>
    /// While following without rotation, the holder object is reset to its parent's position plus
    /// the offset captured in FollowObject, and its captured rotation is reapplied. The camera then
    /// tracks the target's position but not its turning.
    /// </summary>
    void Update()
    {
        if (inFollow && !useFollowRotate)
        {
            followChild.transform.position = followChild.transform.parent.position + lastPosition;
            followChild.transform.rotation = lastQuaternion;
        }
        if (inLook)
        {
            transform.LookAt(lookTarget);
        }
    }

    /// <summary>
    /// 更新相机位置或角度
    /// </summary>
    void FixedUpdate()
    {
        if (inBlocklyMove)
        {
            // The distance travelled in this physics step.
            steepDis = Time.fixedDeltaTime * moveSpeed;

            // The unit counter below rises by at most one per step, so a step of a full unit or
            // more ends the move at once and still fires the callbacks.
            if (steepDis >= 1)
            {
                Debug.LogError("移动速度过快无法检测");
                BlocklyMoveOver();
                return;
            }

            movingDistance += steepDis;

            // movingGridNum counts whole units passed. E.g. speed 5 with a 0.02 s step moves 0.1
            // per step, so after 11 steps movingDistance is about 1.1 and the count becomes 1.
            if (movingDistance - movingGridNum > 1f)
            {
                movingGridNum += 1;

                // On the last unit the camera is placed exactly at start + unit direction × count,
                // dropping accumulated float drift. It is then lifted above the terrain, and the
                // move completes.
                if (movingGridNum == moveDis)
                {
                    moveDisTotal = initinalPos + moveDir.normalized * movingGridNum;
                    transform.position = moveDisTotal;

                    terrainHeight = terrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z));

                    if (transform.position.y < terrainHeight + minAltitude)
                    {
                        transform.position = new Vector3(transform.position.x, terrainHeight + minAltitude, transform.position.z);
                    }
                    BlocklyMoveOver();
                }
                else
                {
                    // For an intermediate unit the camera moves by the step in world space, then
                    // is lifted if it is now closer than minAltitude to the terrain.
                    transform.Translate(moveDir.normalized * steepDis, Space.World);
                    terrainHeight = terrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z));

                    if (transform.position.y < terrainHeight + minAltitude)
                    {
                        transform.position = new Vector3(transform.position.x, terrainHeight + minAltitude, transform.position.z);
                    }

                }
            }
            else
            {
                // This is the same step and terrain lift used when no unit boundary was crossed.
                transform.Translate(moveDir.normalized * steepDis, Space.World);
                terrainHeight = terrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z));

                if (transform.position.y < terrainHeight + minAltitude)
                {
                    transform.position = new Vector3(transform.position.x, terrainHeight + minAltitude, transform.position.z);
                }
            }
        }

        //积木镜头旋转
        if (inBlocklyRotate)
        {
            // The angle accumulates, and the camera turns by the step while it is below the total.
            // On the final step the camera turns only by total minus the previous accumulated
            // angle, so the sum is exact. E.g. total 45 at 90°/s and 0.02 s: 25 steps of 1.8, the
            // last adding 45 - 43.2 = 1.8.
            currentRotateAngle += rotateSpeed * Time.fixedDeltaTime;

            if (currentRotateAngle < totalRotateAngle)
            {
                transform.Rotate(rotateAxis, rotateSpeed * Time.fixedDeltaTime, Space.World);
            }
            else
            {
                transform.Rotate(rotateAxis, totalRotateAngle - lastRotateAngle, Space.World);
                RotateOver();
            }

            lastRotateAngle = currentRotateAngle;
        }

        //积木箭头镜头旋转
        if (inArrowheadRotate)
        {
            // The arrow rotation uses the same exact-total scheme at 40°/s toward 90°, applied to
            // both the camera and CameraProjectionFollow so they turn together. E.g. at 0.02 s,
            // after 112 steps of 0.8 (89.6°) the last step adds 0.4.
            currentArrowRotateAngle += arrowheadRotateSpeed * Time.fixedDeltaTime;

            if (currentArrowRotateAngle < totalArrowRotateAngle)
            {
                transform.Rotate(arrowheadRotateDir, arrowheadRotateSpeed * Time.fixedDeltaTime, Space.World);
                MonoSingleton<CameraProjectionFollow>.Instance.transform.Rotate(arrowheadRotateDir, arrowheadRotateSpeed * Time.fixedDeltaTime, Space.World);
            }
            else
            {
                transform.Rotate(arrowheadRotateDir, totalArrowRotateAngle - lastArrowRotateAngle, Space.World);
                MonoSingleton<CameraProjectionFollow>.Instance.transform.Rotate(arrowheadRotateDir, totalArrowRotateAngle - lastArrowRotateAngle, Space.World);
                ArrowRotateOver();
            }

            lastArrowRotateAngle = currentArrowRotateAngle;
        }
    }

    #region 镜头移动
    /// <summary>
    /// 点按移动
    /// </summary>
    public BlocklyState Move(Vector3 dir, float speed, int dis, MoevOverCallBack moveOver)
    {
        if (inFollow)
        {
            return BlocklyState.Skip;
        }
       
        if (dis == 0)
        {
            return BlocklyState.Skip;
        }
        if (inBlocklyMove)
        {
            return BlocklyState.Wait;
        }
        if (inArrowheadRotate)
        {
            return BlocklyState.Wait;
        }

        // A negative distance with positive speed reverses the direction; e.g. dir forward with
        // dis -3 becomes backward with dis 3.
        if (speed > 0 && dis < 0)
        {
            dir = -dir;
            dis = Mathf.Abs(dis);
        }

        MoveOverEvent += moveOver;

        moveDir = dir;
        moveDis = dis;
        moveSpeed = speed;

        inBlocklyMove = true;
        movingDistance = 0f;
        movingGridNum = 0f;
        initinalPos = transform.position;

        return BlocklyState.Play;
    }

    /// <summary>
    /// 积木移动 回调
    /// </summary>
    public void BlocklyMoveOver()
    {
        MoveOverEvent?.Invoke();
        MoveOverEvent = null;

        inBlocklyMove = false;
    }

    /// <summary>
    /// 强行中断积木移动
    /// </summary>
    public void StopBlocklyMove()
    {
        MoveOverEvent?.Invoke();
        MoveOverEvent = null;

        inBlocklyMove = false;
    }

    private Vector3 moveDir;
    /// <summary>
    /// The target number of whole units; movingGridNum is compared against it.
    /// </summary>
    private int moveDis;
    private float moveSpeed;

    private float movingDistance;
    private float movingGridNum;
    /// <summary>
    /// The start position that the final snap is measured from.
    /// </summary>
    private Vector3 initinalPos;
    private float steepDis;
    private bool inBlocklyMove = false;

    /// <summary>
    /// The snapped end of the last completed move; Initinal also samples terrain under it.
    /// </summary>
    private Vector3 moveDisTotal;
    #endregion

    #region 镜头跟随
    private bool inFollow = false;
    private Transform followObject;
    private GameObject followChild;
    private bool useFollowRotate = false;

    /// <summary>
    /// Returns false if already following, and ends a running stepped move first. A holder object
    /// is created at the camera's position and parented to the target with world position kept,
    /// then the camera is parented to the holder. lastPosition and lastQuaternion hold the holder's
    /// starting world offset and rotation, which Update reapplies when followRotate is false.
    /// </summary>
    public bool FollowObject(Transform obj, bool followRotate)
    {
        if (inFollow)
        {
            return false;
        }

        if (inBlocklyMove)
        {
            StopBlocklyMove();
        }

        useFollowRotate = followRotate;

        GameObject newObj = new GameObject("CruiseCameraFollowObj");
        newObj.transform.position = transform.position;
        newObj.transform.SetParent(obj);
        lastPosition = newObj.transform.position - obj.transform.position;
        lastQuaternion = newObj.transform.rotation;

        gameObject.transform.SetParent(newObj.transform);

        inFollow = true;
        followChild = newObj;

        return true;
    }

    /// <summary>
    /// Refuses while a stepped move runs. Otherwise it unparents the camera, keeping its world
    /// pose, and destroys the holder.
    /// </summary>
    public bool StopFollow()
    {
        if (inBlocklyMove)
        {
            return false;
        }
        inFollow = false;
        gameObject.transform.SetParent(null);
        Destroy(followChild);
        return true;
    }
    #endregion

    #region 镜头环视
    private Transform lookTarget;
    private bool inLook = false;

    /// <summary>
    /// Returns false if a target is already set. A running block rotation is ended at once through
    /// RotateOver, which fires its callback at whatever angle was reached. Update then calls LookAt
    /// every frame.
    /// </summary>
    public bool LookAt(Transform obj)
    {
        if (inLook)
        {
            return false;
        }

        if (inBlocklyRotate)
        {
            RotateOver();
        }

        lookTarget = obj;
        inLook = true;
        return true;
    }

    /// <summary>
    /// Stops the per-frame LookAt and leaves the camera's rotation as last set.
    /// </summary>
    public void CancleLookAt()
    {
        inLook = false;
    }
    #endregion

    #region 地形高度修改相机位置

    private float terrainHeight;
    private Vector3 lastPosition;
    private Quaternion lastQuaternion;

    #endregion

    #region 镜头旋转(2,3)
    private bool inBlocklyRotate = false;
    private float rotateSpeed;
    private Vector3 rotateAxis;
    private Vector3 rotateEndDir;
    private float lastRotateAngle;
    private float currentRotateAngle;
    private float totalRotateAngle;
    private BlocklyRotateOver blocklyRotateCallBack;

    /// <summary>
    /// 积木
    /// </summary>
    /// <param name="angle">旋转角度</param>
    /// <param name="dir">向上还是向下</param>
    /// <param name="blocklyRotateOver">回调函数</param>
    public BlocklyState CameraRotate(float angle, Vector3 dir, BlocklyRotateOver blocklyRotateOver)
    {
        if (inLook)
        {
            return BlocklyState.Skip;
        }

        if (inBlocklyRotate)
        {
            return BlocklyState.Wait;
        }

        if (blocklyRotateOver != null)
        {
            blocklyRotateCallBack = blocklyRotateOver;
        }

        if (dir == Vector3.left)
        {
            rotateAxis = Vector3.down;
        }
        else if (dir == Vector3.right)
        {
            rotateAxis = Vector3.up;
        }
        else if (dir == Vector3.up)
        {
            rotateAxis = -transform.right;
        }
        else if (dir == Vector3.down)
        {
            rotateAxis = transform.right;
        }

        totalRotateAngle = angle;
        inBlocklyRotate = true;
        currentRotateAngle = 0;
        lastRotateAngle = 0;
        rotateSpeed = totalArrowRotateAngle;
        return BlocklyState.Play;
    }

    /// <summary>
    /// Turns immediately by rotateSpeed degrees, where the parameter hides the field of the same
    /// name. Pitch works on eulerAngles.x, which Unity reports in 0 to 360. Angles in (0, 90] are
    /// clamped to [0, 90] and angles in [270, 360] to [270, 360]; others change unclamped. E.g. x 5
    /// with Up by 10 gives Clamp(-5, 0, 90) = 0, and Down from 85 by 10 gives 90.
    /// </summary>
    public void Rotate(TwoShaftRotateDir rotateDir, float rotateSpeed)
    {

        switch (rotateDir)
        {
            case TwoShaftRotateDir.Left:
                transform.Rotate(Vector3.down, rotateSpeed, Space.World);
                break;
            case TwoShaftRotateDir.Right:
                transform.Rotate(Vector3.up, rotateSpeed, Space.World);
                break;
            case TwoShaftRotateDir.Up:
                if (transform.eulerAngles.x > 0 && transform.eulerAngles.x <= totalArrowRotateAngle)//下看镜头角度范围：0-90,此处视觉上镜头调整方向改变（增加镜头量）
                {
                    transform.eulerAngles = new Vector3(Mathf.Clamp(transform.eulerAngles.x - rotateSpeed, 0, totalArrowRotateAngle), transform.eulerAngles.y, transform.eulerAngles.z);
                }
                else if (transform.eulerAngles.x >= 360 - totalArrowRotateAngle && transform.eulerAngles.x <= 360)
                {
                    transform.eulerAngles = new Vector3(Mathf.Clamp(transform.eulerAngles.x - rotateSpeed, 360 - totalArrowRotateAngle, 360), transform.eulerAngles.y, transform.eulerAngles.z);
                }
                else
                {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x - rotateSpeed, transform.eulerAngles.y, transform.eulerAngles.z);
                }
                break;
            case TwoShaftRotateDir.Down:
                if (transform.eulerAngles.x > 0 && transform.eulerAngles.x <= totalArrowRotateAngle)//此处视觉上向后（镜头离转轮观察点距离变小）(增加镜头量:注意区分地面坐标和镜头位置)
                {
                    transform.eulerAngles = new Vector3(Mathf.Clamp(transform.eulerAngles.x + rotateSpeed, 0, totalArrowRotateAngle), transform.eulerAngles.y, transform.eulerAngles.z);
                }
                else if (transform.eulerAngles.x >= 360 - totalArrowRotateAngle && transform.eulerAngles.x <= 360)
                {
                    transform.eulerAngles = new Vector3(Mathf.Clamp(transform.eulerAngles.x + rotateSpeed, 360 - totalArrowRotateAngle, 360), transform.eulerAngles.y, transform.eulerAngles.z);
                }
                else
                {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x + rotateSpeed, transform.eulerAngles.y, transform.eulerAngles.z);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The flag is cleared and the callback taken and nulled before it runs. A callback that starts
    /// a new rotation then sees no rotation running and keeps its new callback.
    /// </summary>
    private void RotateOver()
    {
        inBlocklyRotate = false;

        if (blocklyRotateCallBack == null)
        {
            return;
        }

        BlocklyRotateOver callBack = blocklyRotateCallBack;
        blocklyRotateCallBack = null;
        callBack();
    }
    #endregion

    #region //箭头朝向旋转
    private const float arrowheadRotateSpeed = 40f;
    private bool inArrowheadRotate = false;
    private Vector3 arrowheadRotateDir;
    private float currentArrowRotateAngle;
    private const float totalArrowRotateAngle = 90f;
    private float lastArrowRotateAngle;
    private ArrowheadRotateOver arrowheadRotateCallBack;

    /// <summary>
    /// 积木箭头旋转
    /// </summary>
    public BlocklyState RotateTheArrowhead(Vector3 dir, ArrowheadRotateOver arrowheadRotateOver)
    {
        if (inBlocklyMove)
        {
            return BlocklyState.Wait;
        }

        if (inArrowheadRotate)
        {
            return BlocklyState.Wait;
        }

        if (dir == Vector3.left)
        {
            arrowheadRotateDir = Vector3.down;
        }
        else if (dir == Vector3.right)
        {
            arrowheadRotateDir = Vector3.up;
        }

        inArrowheadRotate = true;
        currentArrowRotateAngle = 0;

        if (arrowheadRotateOver != null)
        {
            arrowheadRotateCallBack = arrowheadRotateOver;
        }

        return BlocklyState.Play;
    }

    /// <summary>
    /// 积木箭头旋转 回调
    /// </summary>
    private void ArrowRotateOver()
    {
        inArrowheadRotate = false;

        if (arrowheadRotateCallBack == null)
        {
            return;
        }

        ArrowheadRotateOver callBack = arrowheadRotateCallBack;
        arrowheadRotateCallBack = null;
        callBack();
    }
    #endregion

    #region 镜头移动（模拟器编程镜头）
    /// <summary>
    /// 镜头水平移动
    /// </summary>
    /// <param name="dir">移动方向</param>
    /// <param name="moveTime">移动时间</param>
    public float MoveHorizontal(HorizontalDir dir, float moveTime)
    {
        if (inMove)
        {
            return currentScale;
        }

        float soucreTerrainHeight = terrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z));

        switch (dir)
        {
            case HorizontalDir.Left:
                // Moves one unit along the projection follower's right or forward. Left and Right
                // refuse when x or z would leave -150 to 150.
                targetPos = transform.position - CameraProjectionFollow.Instance.transform.right;

                if (targetPos.x < -150)
                {
                    return currentScale;
                }
                break;
            case HorizontalDir.Right:
                targetPos = transform.position + CameraProjectionFollow.Instance.transform.right;

                if (targetPos.x > 150)
                {
                    return currentScale;
                }
                break;
            case HorizontalDir.Forward:
                targetPos = transform.position + CameraProjectionFollow.Instance.transform.forward;
                if (targetPos.z > 150)
                {
                    return currentScale;
                }
                break;
            case HorizontalDir.Back:
                targetPos = transform.position - CameraProjectionFollow.Instance.transform.forward;
                if (targetPos.z < -150)
                {
                    return currentScale;
                }
                break;
            default:
                break;
        }

        // A follower axis can have both x and z parts, so every bound is checked again.
        if (targetPos.x < -150 || targetPos.x > 150 || targetPos.z < -150 || targetPos.z > 150)
        {
            return currentScale;
        }

        terrainHeight = terrain.SampleHeight(new Vector3(targetPos.x, 0, targetPos.z));

        // Moving onto lower ground keeps the same clearance above terrain; e.g. y 20 over terrain
        // 10 moving onto terrain 4 targets y 14. Moving onto higher ground keeps the absolute y,
        // subject to the lift below.
        if (soucreTerrainHeight > terrainHeight)
        {
            targetPos = new Vector3(targetPos.x, terrainHeight + (transform.position.y - soucreTerrainHeight), targetPos.z);
        }

        if (targetPos.y < terrainHeight + minAltitude)
        {
            targetPos = new Vector3(targetPos.x, terrainHeight + minAltitude, targetPos.z);
        }

        // inMove blocks further simulator moves until the tween completes and MoveOver runs.
        tween = transform.DOMove(targetPos, moveTime);
        inMove = true;
        tween.OnComplete(MoveOver);
        currentScale = (targetPos.y - terrainHeight - minAltitude) / heightRange;
        return currentScale;
    }

    private float tempNumber;//垂直渐变数值计算
    private Vector3 targetPos;
    /// <summary>
    /// Sets y directly to terrain + minAltitude + heightRange × value, with value used unclamped;
    /// e.g. value 0.5 over terrain 4 gives 4 + 1 + 15 = 20.
    /// </summary>
    public void ChangeVerticalHeight(float value)
    {
        transform.position = new Vector3(transform.position.x, terrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z)) + minAltitude + heightRange * value, transform.position.z);
        currentScale = value;
    }

    // <summary>
    // 镜头垂直移动
    // </summary>
    // <param name="dir">移动方向</param>
    // <param name="moveTime">移动时间</param>
    public float MoveVertical(VerticalDir dir, float moveTime)
    {
        if (inMove)
        {
            return currentScale;
        }

        switch (dir)
        {
            case VerticalDir.Up:

                tempNumber = Mathf.Floor(currentScale * intervalNumber);
                if (tempNumber == intervalNumber)
                {
                    return currentScale;
                }
                tempNumber++;
                tempNumber = tempNumber / intervalNumber;
                tween = transform.DOMove(new Vector3(transform.position.x, terrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z)) + minAltitude + heightRange * tempNumber, transform.position.z), moveTime);
                break;
            case VerticalDir.Down:
                tempNumber = Mathf.Floor(currentScale * intervalNumber);
                if (tempNumber == 0)
                {
                    return currentScale;
                }
                tempNumber--;
                tempNumber = tempNumber / intervalNumber;
                tween = transform.DOMove(new Vector3(transform.position.x, terrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z)) + minAltitude + heightRange * tempNumber, transform.position.z), moveTime);
                break;
            default:
                break;
        }

        inMove = true;
        tween.OnComplete(MoveOver);
        currentScale = tempNumber;

        return currentScale;
    }

    /// <summary>
    /// Completion handler for both simulator tweens; it reopens MoveHorizontal and MoveVertical.
    /// </summary>
    public void MoveOver()
    {
        inMove = false;
    }
    #endregion

    #region 运行和停止模拟器
    private Vector3 lastPositon;
    private Quaternion lastEulerAngles;
    private Quaternion lastArrowAngles;
    /// <summary>
    /// Snapshots the camera pose and the projection follower's rotation for StopBlockly to restore.
    /// </summary>
    public void RunBlockly()
    {
        lastPositon =transform.position;
        lastEulerAngles = transform.rotation;
        lastArrowAngles = CameraProjectionFollow.Instance.transform.rotation;
        ObjectPool.OnCameraFollow();
    }

    /// <summary>
    /// Each running action is cancelled through its own end method, so any pending callbacks fire.
    /// The saved pose is restored last, once no flag is left for Update or FixedUpdate to act on.
    /// </summary>
    public void StopBlockly()
    {
        if (inFollow)
        {
            StopFollow();
        }

        if (inBlocklyMove)
        {
            StopBlocklyMove();
        }

        if (inLook)
        {
            CancleLookAt();
        }

        if (inBlocklyRotate)//终止积木旋转(两轴旋转判断计算完成，继续生效)
        {
            RotateOver();
        }

        if (inArrowheadRotate)
        {
            ArrowRotateOver();
        }

        transform.position = lastPositon;
        transform.rotation = lastEulerAngles;
        CameraProjectionFollow.Instance.transform.rotation = lastArrowAngles;
        ObjectPool.OnCameraCancelFollowing();
    }
    #endregion
}
