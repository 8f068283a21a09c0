/*
 * Constant block that always returns Vector3.zero, (0, 0, 0), ignoring the game object and
 * behaviour; it has no fields or inputs to set.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        BlockOrder = 28, Category = "Operations", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class InputVector3Zero : InputValue<Vector3>
    {
        public InputVector3Zero()
        {
        }

        public override Vector3 RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            return Vector3.zero;
        }
    }
}
