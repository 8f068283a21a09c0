/*
 * Resizes an object by dragging the pointer across the ground, in whole-unit scale steps. A press
 * whose ray hits layer 9 on an object named like hitObj starts a drag, and Update then calls Judge
 * every frame until release. Judge raycasts onto layer 8 and compares the hit with the last anchor
 * point, and each time the pointer has moved more than 0.5 along x or z it moves hitObj half a
 * unit and changes one scale axis by one. triggerController.timer picks which scale axis follows
 * which direction. ReceiveObj must run first, because Update reads hitObj.name and
 * triggerController.timer, and the static isTrigger mirrors the drag state for other code.
 */
using UnityEngine;

public class TriggerSizeEditor : MonoBehaviour
{
    public LayerMask mask;
    public bool isdown = false;// 是否按下编辑按钮，true：按下，false：没按下
    public GameObject hitObj;//射线接触到的对象

    public TriggerController triggerController;
    Vector3 oldPoint;// 原点
    Vector3 newPoint;//射线目前点
    Vector3 disPoint;//相距距离
    public MapController mapController;//判断大小
    public NameInit nameInit;//位置名字初始值
    Vector3 saveVet;//保存调整前的位置
    bool isPut = false;//摆放

    /// <summary>
    /// Takes the object to resize and looks up the scene's controllers, because they are not
    /// assigned here otherwise.
    /// </summary>
    public void ReceiveObj(GameObject obj)
    {
        hitObj = obj;

        triggerController = FindObjectOfType<TriggerController>();
        mapController = FindObjectOfType<MapController>();
    }

    private void Start()
    {
        // Only layer 9 is tested when a drag starts, and only layer 8 while dragging (next line),
        // so the resized object itself never blocks the ground ray.
        mask = 1 << 9; //接触点
        mask1 = 1 << 8;//地面
    }

    float max;
    float min;
    Vector3 length;

    LayerMask mask1; //地图 layer 为第八层 只射向地图的射线

    int i;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 600, mask))
            {
                // The check compares names, not references, so any collider on layer 9 with the
                // same name as hitObj also starts a drag.
                if (hit.collider.gameObject.name == hitObj.name)
                {

                    nameInit = hit.collider.GetComponent<NameInit>();
                    isdown = true;
                    // The press point becomes the first anchor, and Judge measures all later
                    // movement from it.
                    oldPoint = hit.point;
                }
            }
        }

        if (isdown)
        {
            isTrigger = true;
            // With two or more touches no resizing happens, though the drag stays active until the
            // button is released.
            if (Input.touchCount < 2)
            {
                // When timer is 1 or 3, movement along x changes local z scale and movement along
                // z changes local x scale; otherwise each world axis drives its own scale axis.
                if (triggerController.timer == 1 || triggerController.timer == 3)
                {
                    Judge(1);
                }
                else
                {
                    Judge(0);
                }
            }
        }

        // Releasing ends the drag and clears the shared flag, so the next drag needs a new press
        // on the object.
        if (Input.GetMouseButtonUp(0))
        {
            isdown = false;
            isTrigger = false;
        }

    }
    /// <summary>
    /// The parameter hides the field i, so only the argument chooses the axis mapping.
    /// </summary>
    void Judge(int i)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 600, mask1))
        {
            length = hit.collider.bounds.size;
            newPoint = hit.point;
            // The anchor moves only when a 0.5 threshold is crossed, so small per-frame moves add
            // up until they pass it, and x and z steps can both fire in the same frame.
            disPoint = newPoint - oldPoint;

            if (i == 1)
            {
                ////向右↓
                if (disPoint.x > 0.5f)
                {
                    // Grows when the pointer is on the side it is moving toward, and shrinks only
                    // while the scale exceeds 1. Example: with the anchor at x=2.0, the hit at
                    // x=2.6 and the object at x=1.5, disPoint.x is 0.6, so x becomes 2.0, the z
                    // scale grows by 1 and the anchor becomes 2.6.
                    if (hit.point.x >= hitObj.transform.position.x)
                    {
                        hitObj.transform.position += new Vector3(0.5f, 0, 0);
                        hitObj.transform.localScale += new Vector3(0, 0, 1);
                    }
                    else if (hitObj.transform.localScale.z > 1)
                    {

                        hitObj.transform.position += new Vector3(0.5f, 0, 0);
                        hitObj.transform.localScale += new Vector3(0, 0, -1);
                    }
                    oldPoint = newPoint;
                }
                ////向右上↓
                if (disPoint.z > 0.5f)
                {
                    if (hit.point.z >= hitObj.transform.position.z)
                    {
                        hitObj.transform.position += new Vector3(0, 0, 0.5f);
                        hitObj.transform.localScale += new Vector3(1, 0, 0);
                    }
                    else if (hitObj.transform.localScale.x > 1)
                    {

                        hitObj.transform.position += new Vector3(0, 0, 0.5f);
                        hitObj.transform.localScale += new Vector3(-1, 0, 0);
                    }
                    oldPoint = newPoint;
                }
                ////向左↑
                if (disPoint.x < -0.5f)
                {
                    if (hit.point.x <= hitObj.transform.position.x)
                    {
                        hitObj.transform.position += new Vector3(-0.5f, 0, 0);
                        hitObj.transform.localScale += new Vector3(0, 0, 1);
                    }
                    else if (hitObj.transform.localScale.z > 1)
                    {

                        hitObj.transform.position += new Vector3(-0.5f, 0, 0);
                        hitObj.transform.localScale += new Vector3(0, 0, -1);
                    }
                    oldPoint = newPoint;
                }
                ////向左下↑
                if (disPoint.z < -0.5f)
                {
                    if (hit.point.z <= hitObj.transform.position.z)
                    {
                        print(7);
                        hitObj.transform.position += new Vector3(0, 0, -0.5f);
                        hitObj.transform.localScale += new Vector3(1, 0, 0);
                    }
                    else if (hitObj.transform.localScale.x > 1)
                    {
                        print(8);
                        hitObj.transform.position += new Vector3(0, 0, -0.5f);
                        hitObj.transform.localScale += new Vector3(-1, 0, 0);
                    }
                    oldPoint = newPoint;
                }
            }
            else if (i == 0)
            {
                //向右↓
                if (disPoint.x > 0.5f)
                {
                    // Same stepping as above, except that the x scale follows x movement. The
                    // position moves +0.5 whether the object grows or shrinks.
                    if (hit.point.x >= hitObj.transform.position.x)
                    {
                        hitObj.transform.position += new Vector3(0.5f, 0, 0);
                        hitObj.transform.localScale += new Vector3(1, 0, 0);
                    }
                    else if (hitObj.transform.localScale.x > 1)
                    {

                        hitObj.transform.position += new Vector3(0.5f, 0, 0);
                        hitObj.transform.localScale += new Vector3(-1, 0, 0);
                    }
                    oldPoint = newPoint;
                }
                //向右上↓
                if (disPoint.z > 0.5f)
                {
                    if (hit.point.z >= hitObj.transform.position.z)
                    {
                        hitObj.transform.position += new Vector3(0, 0, 0.5f);
                        hitObj.transform.localScale += new Vector3(0, 0, 1);
                    }
                    else if (hitObj.transform.localScale.z > 1)
                    {

                        hitObj.transform.position += new Vector3(0, 0, 0.5f);
                        hitObj.transform.localScale += new Vector3(0, 0, -1);
                    }
                    oldPoint = newPoint;
                }
                //向左↑
                if (disPoint.x < -0.5f)
                {
                    if (hit.point.x <= hitObj.transform.position.x)
                    {
                        hitObj.transform.position += new Vector3(-0.5f, 0, 0);
                        hitObj.transform.localScale += new Vector3(1, 0, 0);
                    }
                    else if (hitObj.transform.localScale.x > 1)
                    {

                        hitObj.transform.position += new Vector3(-0.5f, 0, 0);
                        hitObj.transform.localScale += new Vector3(-1, 0, 0);
                    }
                    oldPoint = newPoint;
                }
                //向左下↑
                if (disPoint.z < -0.5f)
                {
                    // Movement toward -z grows the z scale when the pointer is at or below the
                    // object's z, otherwise it shrinks it down to no less than 1.
                    if (hit.point.z <= hitObj.transform.position.z)
                    {
                        hitObj.transform.position += new Vector3(0, 0, -0.5f);
                        hitObj.transform.localScale += new Vector3(0, 0, 1);
                    }
                    else if (hitObj.transform.localScale.z > 1)
                    {

                        hitObj.transform.position += new Vector3(0, 0, -0.5f);
                        hitObj.transform.localScale += new Vector3(0, 0, -1);
                    }
                    oldPoint = newPoint;
                }


            }
        }
    }
    /// <summary>
    /// The flag is static, so it is shared by every instance and is true while any of them is
    /// dragging.
    /// </summary>
    public static bool isTrigger = false;
}
