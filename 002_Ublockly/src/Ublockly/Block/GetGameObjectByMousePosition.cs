/*
 * Value block that casts a ray from the main camera through the mouse cursor and returns the
 * GameObject of the first collider hit within 1000 units, or null when nothing is hit.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame, Category = "VirtualInput/Mouse", env = BlockAttribute.ExecuteEnvironment.Action , PreviousConnection = null, nextStatement = null)]
    public class GetGameObjectByMousePosition : InputValue<GameObject>
    {
        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            float maxDis = 1000f;
            if (Physics.Raycast(ray, out var hit, maxDis))
            {
                Physics.Raycast(ray, out hit, maxDis);
                // RaycastHit.transform is the rigidbody's transform when the collider belongs to
                // one, so the result can be a parent of the collider's own object.
                return hit.transform.gameObject;
            }
            else
            {
                return null;
            }
        }
    }
}
