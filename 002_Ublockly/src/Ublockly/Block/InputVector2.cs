/*
 * Block that builds a Vector2 from two number inputs, X and Y; the shadow XML gives each input a
 * default number block holding 0.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        Category = "Operations", BlockOrder = 30, PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ROS, ShowdowBlocksXML = 
        "<value name=\"X\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\"> 0 </field></shadow></value>")]
    public class InputVector2 : InputValue<Vector2>
    {
        [SerializeField]
        [BlockField("X", 1)]
        public InputValue<float> x;
        [SerializeField]
        [BlockField("Y", 2)]
        public InputValue<float> y;

        public InputVector2()
        {
        }

        public override Vector2 RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // Neither input is checked for null, so both X and Y must be connected before this
            // runs; they are evaluated in that order.
            return new Vector2(x.Run(ubb), y.Run(ubb));
        }
    }
}
