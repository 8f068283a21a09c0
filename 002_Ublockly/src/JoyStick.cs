/*
 * Moves an on-screen joystick knob with drag events and drives an object named "GvrMain" with it.
 * The knob follows the pointer but is held within maxDis of where the drag began, and dir keeps
 * the unit direction of the drag. While the static IsDrag is true, Update raises the _player event
 * every frame, and PlayerMove translates the player along dir. IsDrag is set by 2D trigger
 * callbacks against an object named "I2": leaving it sets true, staying in it sets false.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class JoyStick : MonoBehaviour ,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    private Vector3 cutPoint;
    public GameObject startPoint;
    private Vector3 OriginPos;
    private float R;
    private float maxDis; //移动距离上限
    private Vector3 dir;
    public float playerSpeed=20;
    public static bool IsDrag = false;
    private GameObject Player;
    /// <summary>
    /// Static, so every JoyStick shares one followed-touch index.
    /// </summary>
    public static int timer;
    public delegate void PlayerMoveDel(Vector3 Dir);
    public event PlayerMoveDel _player;
    bool istrue=true;
 
    

    void Awake()
    {
        // maxDis is the parent's full rect width.
        R = transform.parent.GetComponent<RectTransform>().rect.width;
        maxDis = R;
        Player = GameObject.Find("GvrMain");
        _player += PlayerMove;
        
        
    }
    void Update()
    {
        if (Input.touchCount==0)
        {
            istrue = true;
        }
        if (IsDrag == true)
        {
            _player(dir);
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        OriginPos = transform.position;
        if (istrue == true)
        {
            if (Input.touchCount == 1)
            {
                timer = 0;
            }
            if (Input.touchCount > 1)
            {
                timer = Input.touchCount - 1;
            }
            istrue = false;

        }
            
    }
    public void OnDrag(PointerEventData eventData)
    {
        cutPoint = eventData.position;
        // Beyond maxDis the knob sits on the circle in the same direction, e.g. origin (0,0),
        // pointer (300,400), maxDis 100 give distance 500 and a knob at (60,80).
        if (Vector3.Distance(eventData.position, OriginPos) <= maxDis)
            transform.position = eventData.position;
        else
            transform.position = (cutPoint - OriginPos).normalized * maxDis + OriginPos;
        //计算角度
        dir = (cutPoint - OriginPos).normalized;
        
    }
    public void OnEndDrag(PointerEventData eventData)
    {

        // Only the knob snaps back; dir keeps its last value.
        transform.position = OriginPos;

    }
    public void PlayerMove(Vector3 Dir)
    {
        // Screen x maps to local x and screen y to local z, doubled and scaled by speed, so a full
        // right push at speed 20 moves 40 units per second.
        Player.transform.Translate(new Vector3(dir.x*2, 0, dir.y*2) * Time.deltaTime * playerSpeed);
        
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        print(1);
        if (collision.gameObject.name == "I2")
        {
            IsDrag = true;
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "I2")
        {
            IsDrag = false;
        }
    }
}
