/*
 * Drives the map view by dragging on scene handles. A mouse press that is not over UI raycasts
 * from cam. Hitting a collider named "Rotate" or "Wan" starts a drag, disables CrontrollerCamera1,
 * and in terrain mode switches le_face to edit mode 2 and stores the last terrain button in i.
 * While one pointer drags, "Wan" either turns Bowl, all and zhinanzhen or pans all and rolls
 * DiQiu, and "Rotate" pans all along the dominant axis. The release restores the terrain tool from
 * i, re-enables CrontrollerCamera1 and clears the drag flags.
 */
using UnityEngine;
using LapinerTools.uMyGUI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LE_LevelEditor.UI;
using LE_LevelEditor.Core;

public class ControllerCamera : MonoBehaviour
{
    public Text text;
    public GameObject zhinanzhen;
    public Camera cam;
    public GameObject DiQiu;
    public GameObject Bowl;
    public GameObject all;
    public Touch oldTouch1;
    public Touch oldTouch2;
    private LE_GUIInterface le_gui;
    
    //记录是平移还是上下左右转
    public bool isrotate = false;
    public bool isTwoCount = false;
    private bool isFuYang = false;
    private bool ishuadongend = false;
    private bool ishuadongend1 = false;
    public bool isWan = false;
    private bool ishuadong = false;
    private bool isUI = false;
    private int wan=0;
    private float moveX;
    private float moveZ;
    private float mouseY;
    private float mouseX;
    private float a=0;
    private float b=0;
    public LE_GUIInterface le_face;
    private LapinerTools.uMyGUI.uMyGUI_TabBox tabbox;
    private LE_EEditMode ter;
    private LE_EObjectEditMode obj;
    private Vector3 oldPoint;
    private Vector3 oldAllPoint;
    public GameObject itemobj;
    public GameObject nowObj;
    private int i;
    public bool rotatewan=false;
    void Start()
    {
       
        tabbox = Object.FindObjectOfType<LapinerTools.uMyGUI.uMyGUI_TabBox>();
    }
    /// <summary>
    /// Empty; nothing calls it here.
    /// </summary>
    private void Init()
    {
    }

    private void IsHuaDongEnd()
    {
        // Only clears ishuadongend1; nothing in this class calls it.
        ishuadongend1 = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Uses the first touch's finger id when a touch exists, otherwise the mouse pointer.
            if (EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1) == false)
            {
                //发出射线，以当前手指为起点，方向为摄像机看到的画面
                Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // nowObj records whatever the ray hit, even when it is not one of the drag
                    // handles.
                    nowObj = hit.collider.gameObject;
                    if (hit.collider.name == "Rotate" || hit.collider.name == "Wan")
                    {
                        if (ishuadong == false)
                        {
                            GetComponent<CrontrollerCamera1>().enabled = false;
                            // In terrain mode the edit mode is switched away during the drag. i
                            // remembers which terrain tool to restore when the pointer is
                            // released.
                            if (OperatingButton.Instance.isTerrainEnter)
                            {
                                le_face.OnEditModeBtn(2);
                                itemobj = OperatingButton.Instance.lastTerrainObj;
                                // Button names other than these four leave i at its previous
                                // value.
                                switch (itemobj.name)
                                {
                                    case "Mount_But":
                                        i = 1;
                                        break;
                                    case "Water_But":
                                        i = 2;
                                        break;
                                    case "Level_But":
                                        i = 3;
                                        break;
                                    case "Surface_But":
                                        i = 4;
                                        break;
                                }

                            }
                            if (hit.collider.name == "Rotate")
                            {
                                isrotate = true;
                                ishuadongend1 = false;
                                //记录下当前手指的位置，方便物体的移动
                                mouseX = Input.mousePosition.x;
                                mouseY = Input.mousePosition.y;
                               
                                oldAllPoint = all.transform.localPosition;
                            }
                            if (hit.collider.name == "Wan")
                            {
                                isWan = true;
                                mouseX = Input.mousePosition.x;
                                mouseY = Input.mousePosition.y;
                            }
                        }
                           
                    }
                    
                }
                else
                {
                    
                }

                
            }
        }

        //转动转盘
        if(isWan && Input.touchCount < 2 && !GetComponent<CrontrollerCamera1>().isStartTwo)
        {
            // A touch gives its per-frame delta directly. The mouse uses the distance from the
            // position stored the previous frame, which is why mouseX and mouseY are refreshed
            // next.
            float x = Input.touchCount > 0 ? Input.GetTouch(0).deltaPosition.x : Input.mousePosition.x - mouseX;
            float z = Input.touchCount > 0 ? Input.GetTouch(0).deltaPosition.y : Input.mousePosition.y - mouseY;
            mouseX = Input.mousePosition.x;
            mouseY = Input.mousePosition.y;
            // The first moving frame locks the drag to one axis and returns without moving
            // anything. For example, x=5 and z=-2 give 5-2=3>0, so wan=1 (horizontal). Equal
            // magnitudes, including no movement, leave wan at 0 and the next frame decides again.
            if (wan == 0)
            { 
                if ((Mathf.Abs(x) - Mathf.Abs(z)) > 0)
                {
                    wan = 1;
                    return;
                }
                else if((Mathf.Abs(x) - Mathf.Abs(z)) < 0)
                {
                    wan = 2;
                    return;
                }
                else
                {
                    wan = 0;
                }
            }

            //转盘转动
            if (wan == 1)
            {
                // Bowl turns opposite to all and zhinanzhen by the same amount. With x=3 and
                // deltaTime 0.02, each turns 0.6 degrees this frame.
                Bowl.transform.Rotate(Vector3.up * -x * 10 * Time.deltaTime);
                all.transform.localEulerAngles += new Vector3(0, 10*x *Time.deltaTime, 0);
                zhinanzhen.transform.localEulerAngles += new Vector3(0, 0, 10*x * Time.deltaTime);
            }
            //地球转动
            if (wan == 2)
            {
                // The pan is scaled by all's world height over 100. At a height of 50, x=10 and
                // deltaTime 0.02 give -10*7*0.02*0.5 = -0.7 units along all's local x. DiQiu rolls
                // by the same height-scaled deltas.
                all.transform.Translate((-x*7 * Time.deltaTime) * (all.transform.position.y / 100), 0, (-z * 7 * Time.deltaTime) * (all.transform.position.y / 100));
                DiQiu.transform.Rotate(new Vector3(z/5 * (all.transform.position.y / 100), -x/5 * (all.transform.position.y / 100), 0), Space.World);
            }
        }

        //平动
        if (ishuadong && !GetComponent<CrontrollerCamera1>().isStartTwo && Input.touchCount < 2 && !transform.parent.parent.GetComponent<EditObjects>().isexit && !transform.parent.parent.GetComponent<EditObjects>().isDownClick)
        {
            moveX = -(Input.mousePosition.x - oldPoint.x) * Time.deltaTime;
            moveZ = -(Input.mousePosition.y - oldPoint.y) * Time.deltaTime;
            all.transform.Translate(moveX * this.transform.position.y / 15, 0, moveZ * this.transform.position.y / 15);
            Vector3 d = all.transform.position - oldAllPoint;
            DiQiu.transform.Rotate(new Vector3(-moveZ * 2, (moveX) * 2, 0), Space.World);
            oldPoint = Input.mousePosition;
        }
        //转动
        if (isrotate && Input.touchCount < 2 && !GetComponent<CrontrollerCamera1>().isStartTwo)
        {
            // xx is the vertical mouse delta and yy the horizontal one. Unlike the "Wan" drag, the
            // dominant axis is chosen again every frame. Equal magnitudes translate nothing, but
            // DiQiu still rotates on both axes.
            float xx = Input.mousePosition.y - mouseY;
            float yy = Input.mousePosition.x - mouseX;

            if ((Mathf.Abs(yy) - Mathf.Abs(xx)) < 0)
            {
                all.transform.Translate(0, 0, -xx * 6 * Time.deltaTime * (all.transform.position.y / 100));
            }
            if ((Mathf.Abs(yy) - Mathf.Abs(xx)) > 0)
            {
                all.transform.Translate(-yy * 6 * Time.deltaTime * (all.transform.position.y / 100), 0, 0);
            }
            Vector3 newPoint = all.transform.position - oldAllPoint;
            DiQiu.transform.Rotate(new Vector3(xx / 2.5f * (all.transform.position.y / 100), -yy *  (all.transform.position.y / 100), 0), Space.World);
            mouseY = Input.mousePosition.y;
            mouseX = Input.mousePosition.x;
           
            
        }
        // Runs every frame whether or not a drag is active.
        oldAllPoint = all.transform.position;
        // Every frame all is held at local height 18, with x and z clamped to [-150, 140]. No drag
        // can push it outside this box.
        all.transform.localPosition = new Vector3(Mathf.Clamp(all.transform.localPosition.x, -150, 140), 18, Mathf.Clamp(all.transform.localPosition.z, -150, 140));
        if (Input.GetMouseButtonUp(0))
        {
            if (isWan || isrotate)
            {
                if (OperatingButton.Instance.isTerrainEnter)
                {
                    // i is not reset on release, so it keeps the tool from the last press that
                    // reached the terrain branch. Cases 3 and 4 also set the brush target value,
                    // to 0.18 and 1 respectively.
                    switch (i)
                    {
                        case 1:
                            le_face.OnTerrainEditModeBtn(0);
                            le_face.OnTerrainChangeHeightModeChanged(true);
                            le_face.OnEditModeBtn(0);
                            break;
                        case 2:
                            le_face.OnTerrainEditModeBtn(0);
                            le_face.OnTerrainChangeHeightModeChanged(false);
                            le_face.OnEditModeBtn(0);
                            break;
                        case 3:
                            le_face.OnEditModeBtn(0);
                            le_face.OnTerrainEditModeBtn(1);
                            tabbox.SelectTab(1);
                            le_face.OnTerrainEditBrushTargetValueChanged(0.18f);
                            break;
                        case 4:
                            le_face.OnEditModeBtn(0);
                            le_face.OnTerrainEditBrushTargetValueChanged(1f);
                            le_face.OnTerrainEditModeBtn(3);
                            break;
                    }
                }
                
            }
            if (ishuadong)
            {
                ishuadong = false;
            }
            GetComponent<CrontrollerCamera1>().enabled = true;
            isWan = false;
            isrotate = false;
            wan = 0;
         }

        //如果手指个数发生变化，停止移动
        if (Input.touchCount < 1)
        {
            isFuYang = false;
            ishuadong = false;
            isTwoCount = false;
            return;
        }
    }


}
