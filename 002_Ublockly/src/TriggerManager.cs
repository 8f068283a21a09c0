/*
 * Resizes this object by dragging over colliders on layer 19. A press whose ray hits sets the
 * anchor point oldPoint. While the button stays down, a hit more than 0.5 units from the anchor
 * along x or z changes the scale on that axis by 1 and moves the centre 0.5 the same way, so the
 * opposite edge stays put. The anchor then moves to the current hit, and releasing the button ends
 * the drag.
 */
using UnityEngine;

public class TriggerManager : MonoBehaviour
{
    LayerMask mask;
    bool isdown = false;
    GameObject hitObj;

    Vector3 oldPoint;
    Vector3 newPoint;
    Vector3 disPoint;
    

    // Use this for initialization
    void Start()
    {
        // Only colliders on layer 19 are hit, and rays reach at most 600 units.
        mask = 1 << 19;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // A press that misses leaves isdown false, so that drag is ignored.
            if (Physics.Raycast(ray, out hit, 600, mask))
            {
                isdown = true;
                oldPoint = hit.point;
            }
        }
        if (isdown)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 600, mask))
            {
                newPoint = hit.point;
                disPoint = newPoint - oldPoint;
                // Dragging toward +x with the hit on or right of the centre moves the right edge
                // out, e.g. scale 3 at 0 spanning -1.5..1.5 becomes scale 4 at 0.5 spanning
                // -1.5..2.5; a hit left of the centre moves the left edge in instead.
                if (disPoint.x > 0.5f)
                {
                    if (hit.point.x >= transform.position.x)
                    {
                        transform.position += new Vector3(0.5f, 0, 0);
                        transform.localScale += new Vector3(1, 0, 0);
                    }
                    else if (transform.localScale.x > 1)
                    {
                        transform.position += new Vector3(0.5f, 0, 0);
                        transform.localScale += new Vector3(-1, 0, 0);
                    }
                    // The anchor moves only after a step, so small moves add up until they cross
                    // 0.5, and each axis takes at most one step per frame.
                    oldPoint = newPoint;
                }
                // The same rule on z, with the far edge growing or the near edge shrinking.
                if (disPoint.z > 0.5f)
                {
                    if (hit.point.z >= transform.position.z)
                    {
                        transform.position += new Vector3(0, 0, 0.5f);
                        transform.localScale += new Vector3(0, 0, 1);
                    }
                    else if (transform.localScale.z > 1)
                    {
                        transform.position += new Vector3(0, 0, 0.5f);
                        transform.localScale += new Vector3(0, 0, -1);
                    }
                    oldPoint = newPoint;
                }
                // Mirror of the +x case: a hit on or left of the centre grows the left edge,
                // otherwise the right edge shrinks.
                if (disPoint.x < -0.5f)
                {
                    if (hit.point.x <= transform.position.x)
                    {
                        transform.position += new Vector3(-0.5f, 0, 0);
                        transform.localScale += new Vector3(1, 0, 0);
                    }
                    else if (transform.localScale.x > 1)
                    {
                        transform.position += new Vector3(-0.5f, 0, 0);
                        transform.localScale += new Vector3(-1, 0, 0);
                    }
                    oldPoint = newPoint;
                }
                // Mirror of the +z case for drags toward -z.
                if (disPoint.z < -0.5f)
                {
                    if (hit.point.z <= transform.position.z)
                    {
                        print("123");
                        transform.position += new Vector3(0, 0, -0.5f);
                        transform.localScale += new Vector3(0, 0, 1);
                    }
                    else if (transform.localScale.z > 1)
                    {
                        transform.position += new Vector3(0, 0, -0.5f);
                        transform.localScale += new Vector3(0, 0, -1);
                    }
                    oldPoint = newPoint;
                }


            }
        }
        // Releasing clears isdown so that later frames stop resizing.
        if (Input.GetMouseButtonUp(0))
        {
            isdown = false;
        }
    }
}
