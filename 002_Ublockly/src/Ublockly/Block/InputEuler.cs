/*
 * Block that builds a rotation from three separate number inputs, X, Y and Z, read as Euler angles
 * in degrees. The shadow XML gives each input a default number block holding 0.
 */
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe, Category = "Operations", BlockOrder = 50,
        PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"X\"><shadow  type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\">0</field></shadow></value>" +
            "<value name=\"Y\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>" +
            "<value name=\"Z\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>", env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class InputEuler : InputValue<Quaternion>
    {
        [SerializeField]
        [BlockField("X", 1)]
        public InputValue<float> x;
        [SerializeField]
        [BlockField("Y", 2)]
        public InputValue<float> y;
        [SerializeField]
        [BlockField("Z", 3)]
        public InputValue<float> z;

        public InputEuler()
        {
        }

        public override Quaternion RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // Each missing axis counts as 0, so with only Y set to 90 the result is
            // Quaternion.Euler(0, 90, 0), a quarter turn about the up axis.
            return Quaternion.Euler(
                (x == null ? 0 : x.Run(ubb)),
                (y == null ? 0 : y.Run(ubb)),
                (z == null ? 0 : z.Run(ubb)));
        }
    }
}
