/*
 * Block that returns the Euler angles, in degrees, of a rotation from its input.
 */
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe, Category = "Operations",
        PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class GetRotationEuler : InputValue<Vector3>
    {
        [SerializeField]
        [BlockField("rotation", 1)]
        public InputValue<Quaternion> rotation;

        public GetRotationEuler()
        {
        }

        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // With no input connected, Quaternion.identity is used, so the result is (0, 0, 0);
            // eulerAngles reports angles from 0 to 360, so a -90 degree turn reads back as 270.
            return (rotation == null ? Quaternion.identity: rotation.Run(ubb)).eulerAngles;
        }
    }
}
