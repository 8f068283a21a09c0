/*
 * Turns touch gestures into camera movement over a terrain scene. A single finger pans the rig
 * cameraMove and spins the earth object; when the fingers lift, the last pan step keeps gliding
 * and fades to zero. With two fingers, the pitch pivot tilts when both move vertically past 5 px.
 * Otherwise cameraZoom zooms by the change in finger spacing, and the rig, bowl and compass rotate
 * by the twist between the fingers. OnClimp clamps pan and zoom after each step. Gestures are
 * blocked by UI under the pointer, isTuo, the edit state, and flags on OperatingButton and
 * ObjectPool.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrontrollerCamera1 : MonoBehaviour {

    public Text text;
    Terrain Terrain;
    /// <summary>
    /// Record which touch index began the two-finger gesture: isTouch1 when touch 0 began, isTouch2
    /// when touch 1 did, so old and new touches stay paired by finger.
    /// </summary>
    bool isTouch1, isTouch2;//判断划动后手指是否抬起来了
    /// <summary>
    /// Set when touch 0 or touch 1 ends during a pinch and read by the single-finger branch; all
    /// three are cleared once no finger is down.
    /// </summary>
    bool istouch1, istouch2, istouch0;//判断上一帧当前手指是否抬起来了
    public bool isStartTwo;//判断是否进行了双指操作
    public bool isStartOne;//判断是否进行了单指操作
    /// <summary>
    /// While true, Update plays the glide after a pan ends; OnEndMove sets it and any new touch
    /// clears it.
    /// </summary>
    bool isend;

    private Touch oldTouch2, oldTouch1;  //上一次触摸点
    private Touch newTouch1;
    private Touch newTouch2;
    private float oldDis;//两个手指间的距离
    private float newDis;
    private Vector2 touchV1;
    private Vector2 touchV2;

    private float touchDis1;//两个手指间的距离
    private float touchDis2;

    private float pitchingValue;//俯仰值
    private float TouchDis;
    private Touch touch01;
    /// <summary>
    /// The last pan step, replayed and faded toward zero during the glide.
    /// </summary>
    private Vector2 endV2;

    public string nowUIName;//当前取到的组件名字

    public Transform cameraZoom;//相机的放大缩小
    public Transform cameraMove, cameraPicthing;//相机的移动、上下
    public Transform earth, bowl, zhinanzhen;
    float moveSpeedX;
    float moveSpeedY;//相机移动的位置
    /// <summary>
    /// Captured on the frame a press begins, so a drag that starts on UI never pans the camera,
    /// even after it leaves the UI.
    /// </summary>
    bool isUI;//判断是否有UI正在运行
    public bool isTuo;
    /// <summary>
    /// Interpolation factor for the glide; OnEndMove resets it to 0.
    /// </summary>
    float timer;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //判断Ui组件
        if (Input.GetMouseButtonDown(0))
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                isUI = true;
            }
            else
            {
                isUI = false;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
        }

        if (isend)
        {
            // timer is advanced before each component, so it grows by twice deltaTime per frame;
            // once it reaches 1 both components are zero and the glide has stopped.
            endV2 = new Vector2(Mathf.Lerp(endV2.x, 0, timer += Time.deltaTime), Mathf.Lerp(endV2.y, 0, timer += Time.deltaTime));
            cameraMove.transform.Translate(new Vector3(endV2.x, 0, endV2.y));
            earth.transform.Rotate(endV2.y, endV2.x, 0);
            // The glide moves the rig directly, so the bounds from OnClimp are applied again here,
            // with height fixed at 18.
            cameraMove.localPosition = new Vector3(Mathf.Clamp(cameraMove.localPosition.x, -150, 140), 18, Mathf.Clamp(cameraMove.localPosition.z, -150, 140));

        }

        // With no finger down, an active pan switches to the glide and every gesture flag resets
        // for the next touch.
        if (Input.touchCount < 1)//关掉OnStartMove
        {
            if (isStartOne)
            {
                OnEndMove();
                isStartOne = false;
            }
            istouch0 = false;
            istouch1 = false;
            istouch2 = false;

            isStartTwo = false;
            isTouch1 = false;
            isTouch2 = false;

        }

        if (Input.touchCount == 1)//单指
        {
            // Clearing isend here means any single touch stops the glide at once.
            isend = false;
            if (!isUI && !isTuo && !OperatingButton.Instance.isTerrainEnter)
            {
                // Panning is allowed in BuildingBlock mode, or in Material mode only when no item
                // or terrain is being entered.
                if ((StateManager.editState == StateManager.EditState.Material && !OperatingButton.Instance.isItemEnter && !OperatingButton.Instance.isTerrainEnter) || (StateManager.editState == StateManager.EditState.BuildingBlock))
                {

                    // The three branches run the same body, and together they cover every case
                    // except both flags set, so after a pinch the finger that stays down keeps
                    // panning.
                    if (!istouch1 && !istouch2)
                    {

                        // Touches over UI are also checked on every frame, not only through isUI
                        // at press time.
                        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                        {
                            nowUIName = string.Empty;
                            OnEnterMove(Input.GetTouch(0));
                            isStartOne = true;
                            isStartTwo = false;
                            isTouch1 = false;
                            isTouch2 = false;
                        }
                    }

                    ///不从之前的点进入
                    if (istouch1 && !istouch2)
                    {
                        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                        {
                            nowUIName = string.Empty;
                            OnEnterMove(Input.GetTouch(0));
                            isStartOne = true;
                            isStartTwo = false;
                            isTouch1 = false;
                            isTouch2 = false;
                        }
                    }

                    if (istouch2 && !istouch1)
                    {
                        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                        {
                            nowUIName = string.Empty;
                            OnEnterMove(Input.GetTouch(0));
                            isStartOne = true;
                            isStartTwo = false;
                            isTouch1 = false;
                            isTouch2 = false;

                        }
                    }
                }

            }

        }
        else if (Input.touchCount == 2 && !ObjectPool.isYuLan)
        {
            // Two-finger gestures run only outside preview, and only when no object camera exists
            // or OperatingButton is not playing.
            if (ObjectPool.objCamera == null || (ObjectPool.objCamera != null && OperatingButton.Instance.isPlay == false))
            {
                isend = false;
                // DOTween.Clear(false) kills every active tween, so camera animations stop as soon
                // as two fingers are down.
                DG.Tweening.DOTween.Clear(false);
                //如果下帧触摸事件队列中的前两个触摸件中任意一个是开始触摸事件
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)//双指

                    {
                        isStartTwo = true;
                        // The finger that just landed becomes oldTouch1 and is followed through
                        // newTouch1 on later frames.
                        if (Input.GetTouch(0).phase == TouchPhase.Began)
                        {
                            oldTouch1 = Input.GetTouch(0);
                            oldTouch2 = Input.GetTouch(1);
                            isTouch2 = false;
                            isTouch1 = true;

                        }
                        if (Input.GetTouch(1).phase == TouchPhase.Began)
                        {
                            isTouch1 = false;
                            isTouch2 = true;
                            oldTouch1 = Input.GetTouch(1);
                            oldTouch2 = Input.GetTouch(0);
                        }
                        //双指操作只做一次记录
                        return;
                    }

                // Reads both touches in the order chosen when the gesture began, so each new touch
                // is compared with the same finger's old one.
                if (isTouch1 && !isTouch2)
                {
                    newTouch1 = Input.GetTouch(0);
                    newTouch2 = Input.GetTouch(1);
                }
                if (isTouch2 && !isTouch1)
                {
                    newTouch1 = Input.GetTouch(1);
                    newTouch2 = Input.GetTouch(0);
                }

                // The gap between the two distances drives zoom: fingers going from 200 to 260 px
                // apart give +60.
                oldDis = Vector2.Distance(oldTouch1.position, oldTouch2.position);
                newDis = Vector2.Distance(newTouch1.position, newTouch2.position);

                touchV1 = newTouch1.position - oldTouch1.position;
                touchV2 = newTouch2.position - oldTouch2.position;

                touchDis1 = Vector2.Distance(oldTouch1.position, newTouch1.position);
                touchDis2 = Vector2.Distance(oldTouch2.position, newTouch2.position);
                // The average distance both fingers moved this step, used as the tilt speed.
                TouchDis = (Vector2.Distance(newTouch1.position, oldTouch1.position) + Vector2.Distance(newTouch2.position, oldTouch2.position)) / 2;

                Vector2 oldV2 = oldTouch2.position - oldTouch1.position;
                Vector2 oldNormal = oldV2.normalized;

                Vector2 newV2 = newTouch2.position - newTouch1.position;
                Vector2 newNormal = newV2.normalized;

                // The dot product with the x axis is the cosine of the finger line's angle. Acos
                // only returns 0 to 180, so the sign comes from which finger is lower: finger 2
                // straight above finger 1 gives 90, negated to -90.
                float oldCos = Vector2.Dot(Vector2.right, oldNormal);
                float newCos = Vector2.Dot(Vector2.right, newNormal);

                float oldAngle = oldTouch2.position.y < oldTouch1.position.y ? Mathf.Acos(oldCos) * Mathf.Rad2Deg : -Mathf.Acos(oldCos) * Mathf.Rad2Deg;
                float newAngle = newTouch2.position.y < newTouch1.position.y ? Mathf.Acos(newCos) * Mathf.Rad2Deg : -Mathf.Acos(newCos) * Mathf.Rad2Deg;

                // A twist across ±180 jumps near ±360: old 179 and new -179 give -358, which
                // OnEnterRotate treats as a positive turn.
                float curAngle = newAngle - oldAngle;

                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    // Tilt needs both fingers moving, each more vertically than horizontally, and
                    // the 5 px check then requires both to move the same way.
                    if (Input.GetTouch(1).phase == TouchPhase.Moved && (Mathf.Abs(touchV1.y) - Mathf.Abs(touchV1.x)) > 0 && (Mathf.Abs(touchV2.y) - Mathf.Abs(touchV2.x)) > 0)
                    {
                        if ((touchV1.y > 5 && touchV2.y > 5) || (touchV1.y < -5 && touchV2.y < -5))
                        {
                            if (touchV1.y > 5 && touchV2.y > 5)
                            {
                                OnEnterFuYang(true);
                            }
                            if (touchV2.y < -5 && touchV1.y < -5)
                            {
                                OnEnterFuYang(false);

                            }
                            // Old touches advance on tilt frames too, so the next frame measures
                            // only new motion; the return skips zoom and rotation.
                            oldTouch1 = newTouch1;
                            oldTouch2 = newTouch2;
                            return;
                        }
                    }

                }
                // Any two-finger frame that is not a tilt applies both zoom and rotation.
                OnEnterFangSuo();
                OnEnterRotate(curAngle);
                oldTouch1 = newTouch1;
                oldTouch2 = newTouch2;
                //判断是否有手指抬起来
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    istouch1 = true;
                    istouch2 = false;
                }
                // If both fingers end on the same frame, this second check wins and istouch2 stays
                // set.
                if (Input.GetTouch(1).phase == TouchPhase.Ended)
                {
                    istouch1 = false;
                    istouch2 = true;
                }



            }
        }


    }
    /// <summary>
    /// 上下左右的限制
    /// </summary>
    void OnClimp()
    {
        // Zoom depth stays within -60..15 and cameraZoom's x and y are reset to 0. The rig stays
        // within -150..140 on x and z, with height fixed at 18.
        cameraZoom.localPosition = new Vector3(0, 0, Mathf.Clamp(cameraZoom.localPosition.z, -60, 15));

        cameraMove.localPosition = new Vector3(Mathf.Clamp(cameraMove.localPosition.x, -150, 140), 18, Mathf.Clamp(cameraMove.localPosition.z, -150, 140));
    }
    /// <summary>
    /// 上下视角
    /// </summary>
    /// <param name="Up"></param>
    void OnEnterFuYang(bool Up)
    {
        if (Up)
        {
            // localEulerAngles.x reads as 0..360, so upward tilt stops once the angle falls
            // between 180 and 335 (past 25 degrees up). Downward tilt stops between 10 and 100.
            // The checks come before the rotation, so one step can overshoot.
            if (cameraPicthing.localEulerAngles.x > 180)
            {
                if (cameraPicthing.localEulerAngles.x < 335)
                {
                    return;
                }
            }
            // Speed scales with TouchDis and frame time: a 10 px average move at 60 fps turns 10 *
            // 3 / 60 = 0.5 degrees.
            cameraPicthing.Rotate(TouchDis * -3 * Time.deltaTime, 0, 0);

        }
        else
        {
            if (cameraPicthing.localEulerAngles.x > 10)
            {
                if (cameraPicthing.localEulerAngles.x < 100)
                {
                    return;
                }
            }
            cameraPicthing.transform.Rotate(TouchDis * 3 * Time.deltaTime, 0, 0);

        }



        OnClimp();
    }
    void OnEndFuYang()
    {

    }

    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="touch"></param>无论单 双指 都是以第一个封存的位置移动
    void OnEnterMove(Touch touch)
    {
        // No panning happens while a trigger is being resized.
        if (!TriggerSizeEditor.isTrigger)
        {
            if ((StateManager.editState == StateManager.EditState.Material && !OperatingButton.Instance.isItemEnter && !OperatingButton.Instance.isTerrainEnter) || (StateManager.editState == StateManager.EditState.BuildingBlock))
            {
                //通过每次移动的像素点差值*移动速度调整运算结果没什么因素关联相机的位置
                moveSpeedX = touch.deltaPosition.x * Time.deltaTime * (cameraZoom.transform.position.y / 100);
                // The step scales with the zoom object's world height: at height 100, a 30 px move
                // at 60 fps gives 30 * (1/60) * 1 = 0.5 units.
                moveSpeedY = touch.deltaPosition.y * Time.deltaTime * (cameraZoom.transform.position.y / 100);

                // Negated so the scene follows the finger; endV2 keeps this step for the glide.
                cameraMove.transform.Translate(new Vector3(-moveSpeedX, 0, -moveSpeedY));
                earth.transform.localEulerAngles += new Vector3(moveSpeedY, -moveSpeedX, 0);
                endV2 = new Vector2(-moveSpeedX, -moveSpeedY);
            }
            // The clamp runs even when the edit-state check skipped the move.
            OnClimp();
        }
    }

    void OnEndMove()
    {
        // Resetting timer restarts the glide fade that Update applies to endV2.
        timer = 0;
        isend = true;
    }
    /// <summary>
    /// 放大缩小
    /// </summary>
    void OnEnterFangSuo()
    {

        // Moves along local z by the spacing change: +60 px at 60 fps moves 1 unit forward, then
        // OnClimp clamps it.
        cameraZoom.transform.Translate(0, 0, (newDis - oldDis) * Time.deltaTime);

        OnClimp();
    }
    void OnEndFangSuo()
    {

    }
    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="angle"></param>
    void OnEnterRotate(float angle)
    {
        // Below 300 the sign of curAngle sets the direction directly; above that the angle has
        // wrapped across ±180, so the sign is inverted. The amount always comes from the unsigned
        // Vector2.Angle, times 25 per second.
        if (Mathf.Abs(angle) < 300)
        {
            if (angle > 0)
            {
                // The rig turns about its own Y, the bowl turns the opposite way about world Y,
                // and the compass turns about its z axis.
                cameraMove.transform.Rotate(0, -Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime, 0);
                bowl.transform.Rotate(0, Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime, 0, Space.World);
                zhinanzhen.transform.Rotate(0, 0, -Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime);
            }
            if (angle < 0)
            {
                cameraMove.transform.Rotate(0, Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime, 0);
                bowl.transform.Rotate(0, -Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime, 0, Space.World);
                zhinanzhen.transform.Rotate(0, 0, Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime);
            }
        }
        else
        {
            if (angle < 0)
            {
                cameraMove.transform.Rotate(0, -Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime, 0);
                bowl.transform.Rotate(0, Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime, 0, Space.World);
                zhinanzhen.transform.Rotate(0, 0, -Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime);
            }
            if (angle > 0)
            {
                cameraMove.transform.Rotate(0, Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime, 0);
                bowl.transform.Rotate(0, -Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime, 0, Space.World);
                zhinanzhen.transform.Rotate(0, 0, Vector2.Angle(oldTouch1.position - oldTouch2.position, newTouch1.position - newTouch2.position) * 25 * Time.deltaTime);
            }
        }

    }
    void OnEndRotate()
    {

    }
}
