/*
 * Drives a preview mode in which the main camera is parented under the selected object's camera
 * rig and steered by swipes, a height slider, direction keys and play/stop buttons.
 * OnClickPreviewBut must run before any control method, because it fetches the CruiseCameraCtl
 * from nowObj into cameraCtl and saves nowObj's local transform and the slider value. The control
 * methods forward to cameraCtl and write its returned value back into slider. Exit restores the
 * saved transform while True keeps the changes; both clear ObjectPool.isYuLan and hand the camera
 * back through ClosePreviewBg.
 */
using UnityEngine;
using UnityEngine.UI;
using Ccmd;


public class BackGroundForCamera : MonoBehaviour
{
    public GameObject backGroundForCamera;
    public Slider slider;
    public GameObject editCamera,
        previewBackground,
        directionKeyBackground,
        changeHight,
        functionBG,
        playBut, stopBut, trueBut, exitBut;
    public GameObject nowObj;
    public EditObjects editObjects;
    public Transform startTransform;
    public Transform mainCamera;
    public Transform mainCameraFther;

    public BlocklyUIManager blocklyUIManager;

    Vector3 localPosition;
    Vector3 localEugle;
    Vector3 localScale;

    float sliderValue;
    float startSpeedX;
    float startSpeedY;
    /// <summary>
    /// 移动速度
    /// </summary>
    public float stacrtSpeed = 1000f;
    float speedX;
    float speedY;
    Vector2 startPoint;
    Vector2 nowPoint;
    Vector2 poorMeans;
    /// <summary>
    /// True while a swipe is under way: the first SwipeScreen call only records startPoint, and
    /// later calls measure from it.
    /// </summary>
    bool isstart;
    public bool isSlider = false;
    bool isplay;
    Vector3 screenPoint;
    // Use this for initialization
    void Start()
    {
        startSpeedX = stacrtSpeed * (1920 / Screen.width);
        startSpeedY = stacrtSpeed * (1080 / Screen.height);

    }

    // Update is called once per frame
    void Update()
    {
        // Ending the swipe when all fingers lift makes the next SwipeScreen call record a fresh
        // start point instead of jumping from the old one.
        if (isstart && Input.touchCount < 1)
        {
            isstart = false;
        }
    }
    /// <summary>
    /// 出现预览背景
    /// </summary>
    CruiseCameraCtl cameraCtl;//虚拟相机的展现
    public void OnClickPreviewBut()
    {
        //打开由子生成标记，让YuLankongzhi控制物体正在运动的移动
        ObjectPool.isYuLan = true;
        cameraCtl = nowObj.GetComponent<CruiseCameraCtl>();
        // The camera takes the rig's first grandchild as its parent and zeroes its local pose, so
        // it views exactly from that point.
        mainCamera.SetParent(nowObj.transform.GetChild(0).GetChild(0).transform);
        mainCamera.localPosition = Vector3.zero;
        mainCamera.localEulerAngles = Vector3.zero;
        editCamera.SetActive(false);
        previewBackground.SetActive(true);
        // Saved so the Exit button can put nowObj back where preview began.
        localEugle = nowObj.transform.localEulerAngles;
        localPosition = nowObj.transform.localPosition;
        localScale = nowObj.transform.localScale;
        // Initinal's return value seeds the slider and is kept in sliderValue for Exit to restore.
        slider.value = cameraCtl.Initinal();
        sliderValue = slider.value;
    }
    /// <summary>
    /// 删除物体
    /// </summary>
    public void OnClickDeleteBut()
    {
        // Resets the follow object's rotation and its stored Y before the object is removed.
        MonoSingleton<CameraProjectionFollow>.Instance.gameObject.transform.localEulerAngles
            = Vector3.zero;
        MonoSingleton<CameraProjectionFollow>.Instance.Y = 0;
        editObjects.OnClickShanChu();
    }
    /// <summary>
    /// 确认关闭
    /// </summary>
    public void OnClickConfirmBut()
    {
        editObjects.OnClickFalse(false);
    }
    public void OnClickRotate(string _name)
    {
        if (_name == "Left")
        {
            // Vector3.left has x = -1, so Rotate turns the follow object -90 degrees about Y;
            // Right turns it +90.
            MonoSingleton<CameraProjectionFollow>.Instance.Rotate(Vector3.left);
        }
        if (_name == "Right")
        {
            MonoSingleton<CameraProjectionFollow>.Instance.Rotate(Vector3.right);
        }
    }
    /// <summary>
    /// 镜头的横向移动
    /// </summary>
    public void SwipeScreen()
    {
        // Swipes steer only while playBut is shown; Play hides it, so swiping does nothing during
        // playback.
        if (playBut.activeSelf)
        {
            if (!isstart)
            {
                // GetTouch(0) requires a current touch, so this must only be called while a finger
                // is down.
                startPoint = Input.GetTouch(0).position;
                isstart = true;
            }
            else
            {
                isstart = true;
                nowPoint = Input.GetTouch(0).position;//用数值取代touch 这样会出现巨大的误差。
                poorMeans = nowPoint - startPoint;
                // Speed scales with the share of the screen swiped since the last call: a 96 px
                // horizontal move on a 1920 px wide screen with stacrtSpeed 1000 gives 1000 * 0.05
                // * 10 = 500.
                speedX = stacrtSpeed * (Mathf.Abs(poorMeans.x) / Screen.width) * 10f;
                speedY = stacrtSpeed * (Mathf.Abs(poorMeans.y) / Screen.height) * 5f;
                // Only the dominant axis is applied, so a diagonal swipe rotates horizontally or
                // vertically but never both; ties go to horizontal.
                if (Mathf.Abs(poorMeans.x) >= Mathf.Abs(poorMeans.y))
                {
                    print((poorMeans.x) + "////" + speedX + "/////" + speedY);
                    if (poorMeans.x >= 0)
                    {
                        print("水平方向》0");
                        cameraCtl.Rotate(TwoShaftRotateDir.Right, speedX);
                    }

                    else
                    {
                        print("水平方向<0");
                        cameraCtl.Rotate(TwoShaftRotateDir.Left, speedX);
                    }

                }
                else
                {
                    if (poorMeans.y >= 0)
                    {
                        Debug.Log("垂直方向》0");
                        cameraCtl.Rotate(TwoShaftRotateDir.Up, speedY);
                    }

                    else
                    {
                        Debug.Log("垂直方向》0");
                        cameraCtl.Rotate(TwoShaftRotateDir.Down, speedY);
                    }
                }

                // Moving the start point up to the current one makes each call measure only the
                // movement since the previous call.
                startPoint = nowPoint;
            }
        }

    }
    /// <summary>
    /// 滚动条关联相机的纵向移动
    /// </summary>
    /// <param name="slider"></param>
    public void ControllerSlider(Slider slider)
    {
        cameraCtl.ChangeVerticalHeight(slider.value);
    }
    public void ControllerSliderAdd()
    {
        // Each press steps 0.02, and the slider shows the value that MoveVertical returns.
        slider.value = cameraCtl.MoveVertical(VerticalDir.Up, 0.02f);
    }
    public void ControllerSliderSub()
    {
        slider.value = cameraCtl.MoveVertical(VerticalDir.Down, 0.02f);
    }
    /// <summary>
    /// 横向方向键
    /// </summary>
    /// <param name="direction"></param>
    public void ControllerDirection(string direction)
    {
        switch (direction)
        {
            case "Up":
                // Each key steps 0.02 in its direction, and the slider is set from the value
                // cameraCtl returns.
                slider.value = cameraCtl.MoveHorizontal(HorizontalDir.Forward, 0.02f);
                break;
            case "Down":
                slider.value = cameraCtl.MoveHorizontal(HorizontalDir.Back, 0.02f);
                break;
            case "Left":
                slider.value = cameraCtl.MoveHorizontal(HorizontalDir.Left, 0.02f);
                break;
            case "Right":
                slider.value = cameraCtl.MoveHorizontal(HorizontalDir.Right, 0.02f);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 功能按键
    /// </summary>
    /// <param name="_name"></param>
    public void ControllerFunction(string _name)
    {
        switch (_name)
        {
            case "Exit":
                // Undoes the preview by restoring the transform and slider value captured in
                // OnClickPreviewBut.
                ObjectPool.isYuLan = false;
                nowObj.transform.localPosition = localPosition;
                nowObj.transform.localEulerAngles = localEugle;
                nowObj.transform.localScale = localScale;
                slider.value = sliderValue;
                ClosePreviewBg();
                break;
            case "True":
                // Keeps whatever changes were made during the preview.
                ObjectPool.isYuLan = false;
                ClosePreviewBg();
                break;
            case "Play":
                // While the program runs, every control except Stop is hidden; Stop reverses each
                // of these toggles.
                playBut.SetActive(false);
                stopBut.SetActive(true);
                trueBut.SetActive(false);
                exitBut.SetActive(false);
                directionKeyBackground.SetActive(false);
                changeHight.SetActive(false);
                blocklyUIManager.Play();
                break;
            case "Stop":
                playBut.SetActive(true);
                stopBut.SetActive(false);
                trueBut.SetActive(true);
                exitBut.SetActive(true);
                directionKeyBackground.SetActive(true);
                changeHight.SetActive(true);
                blocklyUIManager.Stop();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 关闭预览背景
    /// </summary>
    void ClosePreviewBg()
    {
        // Clearing isstart stops a leftover swipe from carrying into the next preview.
        isstart = false;
        previewBackground.SetActive(false);
        editCamera.SetActive(true);
        // Reparents the camera to its original holder and zeroes its local pose, undoing the
        // parenting done at preview start.
        mainCamera.SetParent(mainCameraFther);
        mainCamera.localEulerAngles = Vector3.zero;
        mainCamera.localPosition = Vector3.zero;
    }
}
