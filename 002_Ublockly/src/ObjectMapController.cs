/*
 * Moves one grid-based map object in whole-cell steps, 90-degree turns and integer scale steps,
 * asking the MapController before each action and reporting finished moves, turns and resizes back
 * to it. BeginMove and Rotate only start the motion; FixedUpdate then advances it every physics
 * step, keeps the object on the terrain surface and raises the border and area collider events.
 * Finish and stop notifications go through one-shot events that are cleared once they fire.
 * Initinal must run first, as it supplies the map controller, terrain layer mask and NameInit used
 * elsewhere. SaveState and RecoverState snapshot and restore placement and facing.
 */
using UnityEngine;
using System.Collections.Generic;

// 地图物体控制器
public class ObjectMapController : MonoBehaviour
{
    /// <summary>
    /// Handler type for AreaColliderEvent, raised after each cell crossed, each animated turn, each
    /// resize and from UpdateStayColliderMsg.
    /// </summary>
    public delegate void AreaColliderCallBack();

    /// <summary>
    /// Handler type for BorderColliderEvent, raised after each MoveCheck against the map and from
    /// UpdateEnterColliderMsg.
    /// </summary>
    public delegate void BorderColliderCallBack();

    /// <summary>
    /// Read every physics step to decide whether the object tilts with the terrain; assigned in
    /// Initinal.
    /// </summary>
    NameInit nameInit;
    /// <summary>
    /// 地图管理器
    /// </summary>
    public MapController mapController;
    /// <summary>
    /// 地图位置规则类
    /// </summary>
    public ObjMapPosIndicate objMapPosIndicate;
    /// <summary>
    /// 进入碰撞体集合
    /// </summary>
    public List<Transform> EnterCollideList;
    /// <summary>
    /// 进入碰撞体集合状态
    /// </summary>
    public List<int> EnterCollideListState;
    /// <summary>
    /// 停留碰撞体集合
    /// </summary>
    public List<Transform> StayCollideList;
    /// <summary>
    /// 移动中标志
    /// </summary>
    private bool inMove = false;
    /// <summary>
    /// 当前移动方向
    /// </summary>
    private Vector3 moveDir;
    /// <summary>
    /// 移动格子数
    /// </summary>
    private int moveDis;
    /// <summary>
    /// 当前移动速度
    /// </summary>
    private float moveSpeed;
    /// <summary>
    /// 当前移动距离
    /// </summary>
    private float movingDistance;
    /// <summary>
    /// 当前移动格子距离
    /// </summary>
    private float movingGridNum;
    /// <summary>
    /// 初始位置
    /// </summary>
    private Vector3 initinalPos;
    /// <summary>
    /// 旋转中标志
    /// </summary>
    private bool inRotate = false;
    /// <summary>
    /// Degrees per second; at 180 a 90-degree turn takes about half a second.
    /// </summary>
    private const float rotateSpeed = 180f;
    /// <summary>
    /// +1 for a right turn, -1 for a left one, multiplied into each per-step rotation.
    /// </summary>
    private int rotateDir;
    /// <summary>
    /// Degrees turned so far in the current animated turn; the turn ends once this reaches 90.
    /// </summary>
    private float rotateAngle;
    /// <summary>
    /// Grid facing, compared against the four horizontal axis vectors; Rotate and RotateDirect set
    /// the new facing before the turn is shown, and BeginMove moves along it.
    /// </summary>
    private Vector3 currentTowards;
    /// <summary>
    /// 初始大小
    /// </summary>
    private Vector3 initinalScale;
    /// <summary>
    /// Mask of the Terrain layer, so the downward raycasts only hit terrain.
    /// </summary>
    private int layer;
    RaycastHit hit;
    /// <summary>
    /// Terrain-aligned target rotation, blended into the current rotation by 10% per step.
    /// </summary>
    private Quaternion NextRot;
    private float steepDis;
    private Vector3 moveDisTotal;
    private float angleTotal;
    private bool canMoveNext;
    /// <summary>
    /// Set by StopMove during a move; FixedUpdate applies it at the next cell boundary, and
    /// MoveOver clears it.
    /// </summary>
    private bool stopMove;
    /// <summary>
    /// Snapshot fields written by SaveState and read back by RecoverState.
    /// </summary>
    private Vector3 positionForRecover;
    private Vector3 scaleForRecover;
    private Vector3 eulerAnglesForRecover;
    private ObjMapPosIndicate objMapPosIndicateForRecover;
    private Vector3 currentTowardsForRecover;
    private int zoomingSizeForRecover;

    /// <summary>
    /// 缩放比例
    /// </summary>
    public int zoomingSize = 1;

    public event BorderColliderCallBack BorderColliderEvent;

    public event AreaColliderCallBack AreaColliderEvent;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="mapCtl">地图管理器</param>
    /// <param name="posIndicate">地图位置控制类</param>
    public void Initinal(MapController mapCtl, ObjMapPosIndicate posIndicate)
    {
        this.mapController = mapCtl;
        this.objMapPosIndicate = posIndicate;

        // The facing must already lie on a grid axis, since later code compares it with exact axis
        // vectors.
        this.currentTowards = this.gameObject.transform.forward;
        // Scale steps multiply this unit base, so zoomingSize equals the object's scale factor.
        this.initinalScale = new Vector3(1, 1, 1);
        EnterCollideList = new List<Transform>();
        layer = LayerMask.GetMask("Terrain");
        nameInit = transform.GetComponent<NameInit>();
    }

    void FixedUpdate()
    {
        //移动地图块
        if (inMove)
        {
            steepDis = Time.fixedDeltaTime * moveSpeed;
            // A step of one unit or more could jump past a whole cell boundary without it being
            // counted, so the move is ended at once instead.
            if (steepDis >= 1f)
            {              
                Debug.LogError("移动速度过快无法检测");
                MoveOver();
                return;
            }
            // Casts down from 5 units above over 10 units, finding terrain within 5 units above or
            // below the object.
            if(Physics.Raycast(transform.position + Vector3.up * 5, Vector3.down, out hit, 10, layer))
            {
                if (nameInit.objType == ObjType.Animal || nameInit.objType == ObjType.Vehicle)
                {
                    // Crossing twice projects the move direction onto the terrain plane, giving a
                    // forward that follows the slope with the surface normal as up.
                    NextRot = Quaternion.LookRotation(Vector3.Cross(hit.normal, Vector3.Cross(moveDir, hit.normal)), hit.normal);
                    transform.rotation = Quaternion.Lerp(this.transform.rotation, NextRot, 0.1f);
                    // Yaw is forced back to the grid facing, so only pitch and roll follow the
                    // terrain.
                    if (currentTowards == Vector3.forward)
                    {
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);
                    }
                    else if (currentTowards == Vector3.left)
                    {
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x, -90, transform.eulerAngles.z);
                    }
                    else if (currentTowards == Vector3.right)
                    {
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x,90, transform.eulerAngles.z);
                    }
                    else if (currentTowards == Vector3.back)
                    {
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x, 180,transform.eulerAngles.z);
                    }
                }
                // forward.y above 0.7 means the nose points more than about 44 degrees upward,
                // which requests a stop.
                if(transform.forward.y>0.7f&& !stopMove&&inMove)
                {
                    StopMove(null);
                }
            }
            movingDistance += steepDis;
            // A cell counts as crossed once the distance exceeds the cells already counted by more
            // than one. Example: speed 2 and fixedDeltaTime 0.02 give 0.04 per step, so the first
            // cell is counted around the 25th or 26th step, when the distance passes 1.
            if (movingDistance - movingGridNum > 1f)
            {
                mapController.MoveOverCheck(this, objMapPosIndicate);
                movingGridNum++;
                if (movingGridNum == moveDis)
                {
                    // On the last cell the object snaps to the exact grid position and terrain
                    // height instead of stepping, removing drift from the per-step movement.
                    moveDisTotal = initinalPos + (moveDir.normalized * movingGridNum);
                    transform.position = new Vector3(moveDisTotal.x, mapController.mapTerrain.SampleHeight(new Vector3(moveDisTotal.x, 0, moveDisTotal.z)), moveDisTotal.z);                   
                    MoveOver();
                    AreaColliderEvent?.Invoke();
                }
                else
                {
                    // Checks the next cell ahead; a blocked cell becomes a stop request that is
                    // handled just below.
                    canMoveNext = mapController.MoveCheck(transform, this, objMapPosIndicate, moveDir, 2);                
                    if (!canMoveNext&& !stopMove)
                    {
                        StopMove(null);
                    }
                    BorderColliderEvent?.Invoke();
                    AreaColliderEvent?.Invoke();
                    // A stop is applied only here, on a cell boundary, so a stopped move ends on a
                    // whole cell.
                    if (stopMove)
                    {                      
                        moveDisTotal = initinalPos + (moveDir.normalized * movingGridNum);
                        transform.position = new Vector3(moveDisTotal.x, mapController.mapTerrain.SampleHeight(new Vector3(moveDisTotal.x, 0, moveDisTotal.z)), moveDisTotal.z);
                        inMove = false;
                      
                        // The move callbacks are dropped uncalled; only the stop callbacks run
                        // when a move is cut short.
                        MoveOverEvent = null;
                        StopMoveOverEvent?.Invoke();
                        StopMoveOverEvent = null;
                        stopMove = false;
                    }
                    else
                    {
                        // Between boundaries the object translates in world space, then takes the
                        // terrain height under its new position.
                        transform.Translate(moveDir.normalized * steepDis, Space.World);
                        transform.position = new Vector3(transform.position.x, mapController.mapTerrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z)), transform.position.z);
                    }                
                }
            }
            else
            {             
                transform.Translate(moveDir.normalized * steepDis, Space.World);
                transform.position = new Vector3(transform.position.x, mapController.mapTerrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z)), transform.position.z);
            }
        }
        if (inRotate)
        {
            // Example: fixedDeltaTime 0.02 gives 3.6 degrees per step, so 90 is reached after 25
            // steps.
            angleTotal = rotateSpeed * Time.fixedDeltaTime;
            rotateAngle += angleTotal;

            // Snapping yaw to the facing chosen in Rotate makes the turn end exactly on a grid
            // axis despite the last partial step.
            if (rotateAngle >= 90f)
            {
                
                if (currentTowards == Vector3.forward)
                {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);
                }
                else if (currentTowards == Vector3.left)
                {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, -90, transform.eulerAngles.z);
                }
                else if (currentTowards == Vector3.right)
                {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, 90, transform.eulerAngles.z);
                }
                else if (currentTowards == Vector3.back)
                {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, 180, transform.eulerAngles.z);
                }
                mapController.RotateOverCheck(this, objMapPosIndicate);
                AreaColliderEvent?.Invoke();               
                RotateOver();
            }
            else
            {
                // The turn is about local up; the raycast below refreshes NextRot only for animals
                // and vehicles.
                transform.Rotate(Vector3.up, rotateDir * angleTotal, Space.Self);
                if (Physics.Raycast(transform.position + Vector3.up * 5, Vector3.down, out hit, 10, layer))
                {
                    if (nameInit.objType == ObjType.Animal || nameInit.objType == ObjType.Vehicle)
                    {
                        NextRot = Quaternion.LookRotation(Vector3.Cross(hit.normal, Vector3.Cross(transform.forward, hit.normal)), hit.normal);
                    }
                }
                transform.rotation = Quaternion.Lerp(this.transform.rotation, NextRot, 0.1f);
            }
        }
    }

    public void UpdateSurround() 
    {

        mapController.RotateOverCheck(this, objMapPosIndicate);        
        // Each transform in StayCollideList must carry an ObjectMapController.
        foreach (Transform t in StayCollideList)
        {
            t.GetComponent<ObjectMapController>().UpdateStayColliderMsg();
        }
        // EnterCollideListState is read at the same index as EnterCollideList, so it needs at
        // least as many entries.
        for (int i = 0; i < EnterCollideList.Count; i++)
        {           
            if (EnterCollideListState[i] == 0)
            {
                EnterCollideList[i].GetComponent<ObjectMapController>().UpdateEnterColliderMsg(transform);
            }
        }
    }
    /// <param name="trans">碰撞体</param>
    public void UpdateEnterColliderMsg(Transform trans)
    {
        // Both lists are replaced rather than appended to, leaving trans as the only entered
        // collider, with state 0.
        EnterCollideList = new List<Transform>();
        EnterCollideListState = new List<int>();
        EnterCollideList.Add(trans);
        EnterCollideListState.Add(0);
        BorderColliderEvent?.Invoke();
    }

    public void UpdateStayColliderMsg()
    {
        AreaColliderEvent?.Invoke();
    }
    /// <summary>
    /// 移动结束时回调
    /// </summary>
    public delegate void MoveOverCallBack();

    public event MoveOverCallBack MoveOverEvent;
    /// <summary>
    /// 开始移动
    /// </summary>
    /// <param name="dir">移动方向</param>
    /// <param name="dis">移动距离</param>
    /// <param name="speed">移动速度</param>
    /// <param name="callBack">移动结束后回调</param>
    public bool BeginMove(Vector3 dir, int dis, float speed, MoveOverCallBack callBack)
    {
        // A move or turn already in progress makes this return false without queuing anything.
        if (inMove || inRotate)
        {
            return false;
        }
        // 走 0 格: 不动, 直接算走完 (否则格数永远等不到 0, 一直走下去)
        if (dis == 0)
        {
            // callBack is invoked directly here, so it must be non-null for a zero-cell move.
            callBack();
            return true;
        }
        // Checks the first cell along the current facing; BorderColliderEvent fires whether or not
        // the check passed.
        bool moveCheck = mapController.MoveCheck(transform, this, objMapPosIndicate, currentTowards, 2);      
        BorderColliderEvent?.Invoke();
        if (moveCheck)
        {
            inMove = true;
            moveDir = currentTowards;
            moveDis = dis;
            moveSpeed = speed;
            // Callbacks are added, not replaced; MoveOver fires and then clears them.
            MoveOverEvent += callBack;
            movingDistance = 0f;
            movingGridNum = 0f;
            initinalPos = transform.position;
            return true;
        }
        return false;
    }

    public delegate void StopMoveOverCallBack();

    public event StopMoveOverCallBack StopMoveOverEvent;

    public void StopMove(StopMoveOverCallBack callBack)
    {
        // The callback is queued either way: with no move running it fires at once, otherwise when
        // the object halts on a cell boundary or the move finishes.
        StopMoveOverEvent+= callBack;
        if (!inMove)
        {          
            StopMoveOverEvent?.Invoke();
            StopMoveOverEvent = null;
        }
        else
        {
            stopMove = true;
        }
    }

    /// <summary>
    /// 移动结束
    /// </summary>
    public void MoveOver()
    {
        // A stop still pending at the end of a move is reported before the move callbacks.
        if (stopMove)
        {
            StopMoveOverEvent?.Invoke();
            StopMoveOverEvent = null;
            stopMove = false;
        }
        inMove = false;
        MoveOverEvent?.Invoke();
        MoveOverEvent = null;
    }

    public delegate void RotateOverCallBack();

    public event RotateOverCallBack RotateOverEvent;

    public bool Rotate(Vector2 dir, RotateOverCallBack callBack)
    {
        if (inRotate)
        {
            return false;
        }
        // A turn requested during a move only asks the move to stop and returns false; the turn
        // must be requested again afterwards.
        if (inMove)
        {
            StopMove(null);
            return false;
        }     
        if (!mapController.RotateCheck(transform, objMapPosIndicate))
        {
            return false;
        }
        // A left turn takes forward to left, left to back, back to right and right to forward; a
        // right turn reverses that cycle.
        if (dir == Vector2.left)
        {
            rotateDir = -1;
            if (currentTowards == Vector3.forward)
            {
                currentTowards = Vector3.left;
            }
            else if (currentTowards == Vector3.left)
            {
                currentTowards = Vector3.back;
            }
            else if (currentTowards == Vector3.right)
            {
                currentTowards = Vector3.forward;
            }
            else if (currentTowards == Vector3.back)
            {
                currentTowards = Vector3.right;
            }
        }
        else if (dir == Vector2.right)
        {
            rotateDir = 1;
            if (currentTowards == Vector3.forward)
            {
                currentTowards = Vector3.right;
            }
            else if (currentTowards == Vector3.left)
            {
                currentTowards = Vector3.forward;
            }
            else if (currentTowards == Vector3.right)
            {
                currentTowards = Vector3.back;
            }
            else if (currentTowards == Vector3.back)
            {
                currentTowards = Vector3.left;
            }
        }

        // Only state is set here; FixedUpdate animates the turn toward the facing stored above.
        inRotate = true;
        rotateAngle = 0;
        RotateOverEvent += callBack;
        return true;
    }

    public void RotateOver()
    {
        inRotate = false;
        RotateOverEvent?.Invoke();
        RotateOverEvent = null;
    }

    public bool RotateDirect(Vector2 dir)
    {
        // Unlike Rotate, a running move is not asked to stop, and the turn below is applied at
        // once with no animation, callbacks, collider events or map update afterwards.
        if (inRotate || inMove)
        {
            return false;
        }     
        if (!mapController.RotateCheck(transform, objMapPosIndicate))
        {           
            return false;
        }
        if (dir == Vector2.left)
        {
            rotateDir = -1;
            if (currentTowards == Vector3.forward)
            {
                currentTowards = Vector3.left;
            }
            else if (currentTowards == Vector3.left)
            {
                currentTowards = Vector3.back;
            }
            else if (currentTowards == Vector3.right)
            {
                currentTowards = Vector3.forward;
            }
            else if (currentTowards == Vector3.back)
            {
                currentTowards = Vector3.right;
            }
        }
        else if (dir == Vector2.right)
        {
            rotateDir = 1;
            if (currentTowards == Vector3.forward)
            {
                currentTowards = Vector3.right;
            }
            else if (currentTowards == Vector3.left)
            {
                currentTowards = Vector3.forward;
            }
            else if (currentTowards == Vector3.right)
            {
                currentTowards = Vector3.back;
            }
            else if (currentTowards == Vector3.back)
            {
                currentTowards = Vector3.left;
            }
        }
        transform.Rotate(Vector3.up, rotateDir * 90);
        return true;
    }

    public void Amplify()
    {
        if (inRotate || inMove)
        {
            return;
        }   
        // The map decides whether the larger footprint fits; if not, nothing changes.
        if (mapController.AmplifyCheck(transform, objMapPosIndicate,this))
        {
            zoomingSize++;
            Vector3 pos = transform.position;
            // Scale is the unit base times zoomingSize; going from 2 to 3 gives a scale of 3 on
            // every axis.
            transform.localScale = initinalScale * zoomingSize;
            transform.position = pos;
            mapController.AmplifyOverCheck(objMapPosIndicate, this);          
            AreaColliderEvent?.Invoke();
        }
    }

    public void Reduce()
    {
        if (inRotate || inMove)
        {
            return;
        }
        if (mapController.ReduceCheck(transform, objMapPosIndicate,this))
        {
            zoomingSize--;
            Vector3 pos = transform.position;
            transform.localScale = initinalScale * zoomingSize;
            transform.position = pos;
            mapController.ReduceOverCheck(objMapPosIndicate, this);
            AreaColliderEvent?.Invoke();
        }
    }

    public void ScaleChange(int multiple)
    {
       
        // Changes size one step at a time, so from 1 to 3 calls Amplify twice. A refused step, or
        // one skipped during a move or turn, is not retried, so the final size can fall short of
        // multiple.
        int difVal = Mathf.Abs(multiple - zoomingSize);
        if (multiple == zoomingSize)
        {
            return;
        }
        else if (multiple > zoomingSize)
        {
            for (int i = 0; i < difVal; i++)
            {
                Amplify();
            }
        }
        else if (multiple < zoomingSize)
        {
            for (int i = 0; i < difVal; i++)
            {
                Reduce();
            }
        }
    }

    public void SaveState()
    {
        // Copies the grid placement into a new ObjMapPosIndicate instead of keeping the live
        // reference.
        objMapPosIndicateForRecover= new ObjMapPosIndicate(objMapPosIndicate.XStartPos, objMapPosIndicate.YStartPos,objMapPosIndicate.XLength,objMapPosIndicate.YLength,objMapPosIndicate.objGeneralCategory);
        positionForRecover = transform.position;
        scaleForRecover = transform.localScale;
        eulerAnglesForRecover = transform.eulerAngles;
        currentTowardsForRecover = currentTowards;
        zoomingSizeForRecover = zoomingSize;
    }

    public void RecoverState()
    {
        transform.position = positionForRecover;
        transform.localScale = scaleForRecover;
        transform.eulerAngles = eulerAnglesForRecover;
        
        // Rebuilding from the snapshot again lets the same snapshot be restored more than once.
        objMapPosIndicate = new ObjMapPosIndicate(objMapPosIndicateForRecover.XStartPos, objMapPosIndicateForRecover.YStartPos, objMapPosIndicateForRecover.XLength, objMapPosIndicateForRecover.YLength,objMapPosIndicateForRecover.objGeneralCategory);
        currentTowards = currentTowardsForRecover;
        zoomingSize = zoomingSizeForRecover;
        // Pending callbacks, collider lists and motion flags are all reset, so a move or turn in
        // progress is dropped without its callbacks running.
        RotateOverEvent = null;
        MoveOverEvent = null;
        EnterCollideList = new List<Transform>();
        StayCollideList = new List<Transform>();
        EnterCollideListState = new List<int>();
        inRotate = false;
        inMove = false;
        stopMove = false;
        StopMoveOverEvent = null;
    }
}
