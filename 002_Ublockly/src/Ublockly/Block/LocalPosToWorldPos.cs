/*
 * Block that converts a position from a transform's local space into world space. The shadow XML
 * defaults the transform input to a SelfTransform block and the position to a zero vector.
 */
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe, Category = "Operations",
        PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ROS, ShowdowBlocksXML = "<value name=\"transform\"><shadow  type = \"Ublockly.Block.SelfTransform\"></shadow></value>" +
        "<value name=\"pos\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>"+
        "<shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow>" +
        "</value>")]
    public class LocalPosToWorldPos : InputValue<Vector3>
    {
        [SerializeField]
        [BlockField("transform", 1)]
        public InputValue<Transform> transform;
        [SerializeField]
        [BlockField("pos", 2)]
        public InputValue<Vector3> pos;

        public LocalPosToWorldPos()
        {
        }

        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // The position input is evaluated before the transform checks, so it still runs even
            // when the block then throws; a missing position input means the local origin.
            Vector3 p =  pos == null ? Vector3.zero : pos.Run(ubb);
            // A missing transform input, or a null transform result, throws a plain exception
            // instead of returning a fallback position.
            if (transform == null)
                throw new System.Exception("三维变换未放入块");
            var t = transform.Run(ubb);
            if (t == null)
                throw new System.Exception("找不到三维变换");
            // TransformPoint applies the transform's position, rotation and scale, so local (1, 0,
            // 0) on an unrotated, unscaled transform at (5, 0, 0) gives (6, 0, 0).
            return t.TransformPoint(p);
        }
    }
}
