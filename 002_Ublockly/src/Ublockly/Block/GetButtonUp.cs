/*
 * Value block that reports whether the named virtual button of the cross-platform input manager
 * was released this frame. An unwired name input or a null name becomes the empty string before
 * the query.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame, Category = "VirtualInput", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = null, nextStatement = null)]
    public class GetButtonUp : InputValue<bool>
    {
        [SerializeField, BlockField("A", order: 1)]
        public InputValue<string> A;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            string name = A == null ? string.Empty : A.Run(ubb);
            name = name == null ? string.Empty : name;
            return CrossPlatformInputManager.GetButtonUp(name);
        }
    }
}
