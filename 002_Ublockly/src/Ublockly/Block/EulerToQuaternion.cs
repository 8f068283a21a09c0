/*
 * Block that turns an Euler-angle vector from its euler input into a rotation via
 * Quaternion.Euler; with no input connected the vector is zero, so the result is the identity
 * rotation.
 */
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe, Category = "Operations",
        PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class EulerToQuaternion : InputValue<Quaternion>
    {
        [SerializeField]
        [BlockField("euler", 1)]
        public InputValue<Vector3> euler;

        public EulerToQuaternion()
        {
        }

        public override Quaternion RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            Vector3 v;
            v = euler == null ? Vector3.zero : euler.Run(ubb);
            return Quaternion.Euler(v);
        }
    }
}
