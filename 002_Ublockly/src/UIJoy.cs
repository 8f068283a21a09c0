/*
 * An on-screen joystick that moves a VR rig over the terrain. Drag events place the knob under the
 * controlling finger, within radius r of initPosition. Each Update turns the knob's offset into a
 * speed and the finger's direction from initPosition into a horizontal move of all. With two
 * touches, the finger whose fingerId was stored at drag start is followed. After moving, all is
 * clamped to ±100 in x and z and held 1 unit above the sampled terrain height.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// VR里面的虚拟按键
/// </summary>
public class UIJoy : MonoBehaviour {
    Touch touch;
    bool isJoy;
    bool isdgjue;

    int i;
    int joyFinger;
    public Vector2 initPosition;//初始位置
    public Transform all;   //vr摄像机的上两级对象
    public float r;//设置红框移动的最大距离
    float speed;//虚拟按钮的速度
    public RectTransform border;
    public Text text;
    Terrain terrain;







    void Start ()
    {
        terrain = Terrain.activeTerrain;

        // GetComponentInParent checks this GameObject first, so it returns the knob's own
        // RectTransform. initPosition is that anchored position plus the parent's, and it is
        // compared directly with screen touch positions.
        initPosition = GetComponentInParent<RectTransform>().anchoredPosition+ transform.parent.GetComponent<RectTransform>().anchoredPosition;
        // r is the distance from the knob's start to border, so the knob can travel as far as the
        // border sits from it.
        r = Vector2.Distance(GetComponent<RectTransform>().anchoredPosition, border.anchoredPosition3D);
    }

    public void OnBeginDrag()
    {
        if (!isJoy)
        {
             isJoy = true;
             // The newest touch, at the highest index, becomes the joystick finger. isJoy keeps
             // later touches from replacing it until every finger lifts.
             i = Input.touchCount - 1;
             if (Input.touchCount > 0) joyFinger = Input.GetTouch(i).fingerId;

        }
    }

    /// <summary>
    /// Returns the stored finger's current index. If that finger has lifted, it falls back to the
    /// last touch, which gives -1 when there are no touches.
    /// </summary>
    int JoyTouchIndex()
    {
        for (int k = 0; k < Input.touchCount; k++)
        {
            if (Input.GetTouch(k).fingerId == joyFinger) return k;
        }
        return Input.touchCount - 1;
    }

    public void OnDraging()
    {
        // With one touch, touch 0 is used whatever its fingerId. With three or more touches, the
        // knob does not move.
        if (Input.touchCount == 1)
        {
            if (Vector2.Distance(Input.GetTouch(0).position, initPosition) < r)
            {
                GetComponent<RectTransform>().anchoredPosition = Input.GetTouch(0).position - transform.parent.GetComponent<RectTransform>().anchoredPosition;
            }
            else
            {
                Vector2 dragDirection = Input.GetTouch(0).position - initPosition;
                // Outside r, the knob is placed on the circle of radius r in the finger's
                // direction. For example, a finger 200 px right of initPosition with r = 100 puts
                // it at (100, 0).
                GetComponentInParent<RectTransform>().anchoredPosition = dragDirection.normalized * r;
            }
        }
        else if (Input.touchCount==2)
        {
            i = JoyTouchIndex();
            if (Vector2.Distance(Input.GetTouch(i).position, initPosition) < r)
            {
                GetComponent<RectTransform>().anchoredPosition = Input.GetTouch(i).position - transform.parent.GetComponent<RectTransform>().anchoredPosition;
            }
            else
            {
                Vector2 dragDirection = Input.GetTouch(i).position - initPosition;
                GetComponentInParent<RectTransform>().anchoredPosition = dragDirection.normalized * r;
            }
        }

    }

    public void OnDragEnd()
    {
        // Recentring the knob makes speed zero in Update, which stops movement.
        GetComponentInParent<RectTransform>().anchoredPosition = new Vector3(0f,0f,0f);//红色边框居中
        
    }

   void Update ()
    {
        // isJoy resets only when no finger touches the screen.
        if (Input.touchCount == 0)//按下屏幕的手指数等于0
        {
            isJoy = false;
        }

        // Speed is the knob's distance from its anchor divided by 15. For example, a knob at (60,
        // 80) gives 100 / 15 ≈ 6.7 units per second.
        speed = Vector3.Distance(GetComponentInParent<RectTransform>().anchoredPosition, new Vector3(0f, 0f, 0f)) / 15f;//获取红色红色边框所在的的速度值
        
        if (speed > 0)//判断速度值是不是大于0
        {

            if (Input.touchCount == 1)
            {
                // Screen x maps to world x and screen y to world z. Translate moves in all's local
                // space by default.
                Vector3 direction = new Vector3((Input.GetTouch(0).position - initPosition).normalized.x, 0, (Input.GetTouch(0).position- initPosition).normalized.y);
                all.transform.Translate(direction * speed * Time.deltaTime);
            }
            if (Input.touchCount == 2)
            {
                i = JoyTouchIndex();
                Vector3 direction = new Vector3((Input.GetTouch(i).position - initPosition).normalized.x, 0, (Input.GetTouch(i).position - initPosition).normalized.y);
                all.transform.Translate(direction * speed * Time.deltaTime);
            }


        }

        // Runs every frame, even with no input. x is clamped to [-100, 100], y becomes terrain
        // height + 1, and z is taken from all's first child and clamped to [-100, 100].
        all.transform.position = new Vector3(Mathf.Clamp(all.position.x, -100, 100), terrain.SampleHeight(all.position)+1f, Mathf.Clamp(all.GetChild(0).position.z, -100, 100));

    }

}
