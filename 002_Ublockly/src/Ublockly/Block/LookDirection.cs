/*
 * Block that returns a rotation whose forward axis points along a given direction vector, using
 * SetLookRotation with its default world up axis.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        BlockOrder = 70,
        PreviousConnection = null, nextStatement = null, Category = "Operations",
        BackGroundColor = 0, env = BlockAttribute.ExecuteEnvironment.ROS, ShowdowBlocksXML = "<value name=\"EULER\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class LookDirection : InputValue<Quaternion>
    {
        [SerializeField]
        [BlockField("EULER", 1)]
        public InputValue<Vector3> Direction;

        public LookDirection()
        {
        }

        public override Quaternion RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // The default is the forward direction, so with no input connected the result is the
            // identity rotation.
            Vector3 p = Vector3.forward;
            if (Direction != null)
            {
                p = Direction.Run(ubb);
            }
            // SetLookRotation fills in a new quaternion, so a direction of (1, 0, 0) gives a 90
            // degree turn about the up axis.
            var quaternion = new Quaternion();
            quaternion.SetLookRotation(p);
            return quaternion;
        }
    }
}
