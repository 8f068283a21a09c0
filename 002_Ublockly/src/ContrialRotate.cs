/*
 * Turns a camera by dragging on a UI element that receives pointer events. A press sets isDown
 * and, only while istrue is set, picks which touch to follow. Each frame Update adds up the mouse
 * axis movement to decide whether the press is a tap or a drag. Once it is a drag, each moved
 * touch yaws the camera's grandparent and pitches the camera itself. Pointer-up clears the state
 * and calls OnClickFunction for a tap, and istrue is set again only once every finger is lifted.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
public class ContrialRotate : MonoBehaviour  ,IPointerDownHandler, IPointerUpHandler
{
    public GameObject mycamera;
    private bool istrue = true;
    private bool isDown, isMove, isInput;
    private Vector3 distence;
    private Vector3 distence1;
    private Vector3 player;
    public float disValue;
    /// <summary>
    /// timer holds the index of the touch being followed, not a time, and is only reassigned while
    /// istrue is set.
    /// </summary>
    private int timer;
    private float dis, mouseDis;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
         if (Input.touchCount ==0)
        {
            istrue = true;
        }

        if (isMove)
        {
            // The followed index can exceed the current touch count after fingers lift, so the
            // touch is read only when it still exists.
            if (Input.touchCount>timer)
            {
                if (Input.GetTouch(timer).phase == TouchPhase.Moved)
                {
                    Vector2 deltaPos = Input.GetTouch(timer).deltaPosition;
                    // Horizontal movement divided by 10 yaws the grandparent and vertical movement
                    // divided by 30 pitches the camera, so a 30-pixel swipe right turns 3 degrees.
                    mycamera.transform.parent.parent.Rotate(0, deltaPos.x / 10, 0);
                    mycamera.transform.Rotate(-deltaPos.y / 30, 0, 0);
                }
            }
            

            // localEulerAngles.x reads 0 to 360, so overshoots into 30–60 snap back to 30 and
            // overshoots into 300–330 snap back to 330 (that is, -30).
            if (mycamera.transform.localEulerAngles.x > 30 && mycamera.transform.localEulerAngles.x < 60)
            {
                mycamera.transform.localEulerAngles = new Vector3(30, mycamera.transform.localEulerAngles.y, mycamera.transform.localEulerAngles.z);
            }
            if (mycamera.transform.localEulerAngles.x < 330 && mycamera.transform.localEulerAngles.x > 300)
            {
                mycamera.transform.localEulerAngles = new Vector3(330, mycamera.transform.localEulerAngles.y, mycamera.transform.localEulerAngles.z);
            }
            distence1 = distence;
        }
        if (isDown)
        {
            // dis grows by the absolute axis deltas each frame; below a total of 5 the press still
            // counts as a tap, and after that it is a drag until OnPointerUp clears dis.
            dis += Mathf.Abs(Input.GetAxis("Mouse X"));
            dis += Math.Abs(Input.GetAxis("Mouse Y"));
            if (dis < 5)
            {
                isInput = true;
            }
            else
            {
                if (Input.touchCount > timer) distence1 = Input.GetTouch(timer).deltaPosition;
                isMove = true;
                isInput = false;
            }
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        print("dianji");
        isDown = true;
        if (istrue == true)
        {
            if (Input.touchCount==1)
            {
                timer = 0;
            }
            if (Input.touchCount > 1)
            {
                // With several fingers down the newest touch is followed, e.g. 3 touches give
                // timer 2.
                timer = Input.touchCount - 1;
            }
            istrue = false;

        }
            
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        dis = 0;
        isMove = false;
        isDown = false;
        if (isInput)
        {
            OnClickFunction();
        }
    }
    private void OnClickFunction()
        {
        isInput = false;
    }
}
