/*
 * Block that returns the larger of two numbers, A and B, whose shadow blocks both default to 0.
 */
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        Category = "Operations", PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"A\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>" +
        "<value name=\"B\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>", env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class NumberMax : InputValue<float>
    {
        [SerializeField]
        [BlockField("A", 1)]
        public InputValue<float> A;
        [SerializeField]
        [BlockField("B", 2)]
        public InputValue<float> B;

        public NumberMax()
        {
        }

        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // A missing input counts as 0, so a lone A of -2 yields 0 rather than -2.
            float pa = A == null ? 0 : A.Run(ubb);
            float pb = B == null ? 0 : B.Run(ubb);

            // On a tie B is returned, which is the same number as A.
            return pa > pb ? pa : pb;
        }
    }
}
