/*
 * Value block that returns the current mouse position in screen pixels from the legacy Input
 * class; the z component is always 0.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame, Category = "VirtualInput/Mouse", env = BlockAttribute.ExecuteEnvironment.Action , PreviousConnection = null, nextStatement = null)]
    public class InputMousePosition : InputValue<Vector3>
    {
        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return Input.mousePosition;
        }
    }
}
