/*
 * Value block that casts a ray from the main camera through the mouse cursor and returns the world
 * point where it first hits a collider within 100 units. It returns Vector3.zero when nothing is
 * hit, so a real hit at the origin looks the same as a miss.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame, Category = "VirtualInput/Mouse", env = BlockAttribute.ExecuteEnvironment.Action , PreviousConnection = null, nextStatement = null)]
    public class MousePositionToWould : InputValue<Vector3>
    {
        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            //物体离相机距离大于该值将忽视
            float maxDis = 100f;
            if (Physics.Raycast(ray, out var hit, maxDis))
            {
                Physics.Raycast(ray, out hit, maxDis);
                return hit.point;
            }
            else
            {
                return Vector3.zero;
            }

        }
    }
}
