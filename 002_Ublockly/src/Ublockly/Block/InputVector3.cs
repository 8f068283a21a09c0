/*
 * Block that builds a Vector3 from three number inputs, X, Y and Z. Both constructors fill every
 * axis with an InputNumber, so a block made in code always has inputs to evaluate.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,BackGroundColor = 120,
        Category = "Operations", BlockOrder = 40, PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ROS, 
        ShowdowBlocksXML = "<value name=\"X\"><shadow  type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\">0</field></shadow></value>" +
        "<value name=\"Y\"><shadow  type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\">0</field></shadow></value>" +
        "<value name=\"Z\"><shadow  type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\">0</field></shadow></value>")]
    public class InputVector3 : InputValue<Vector3>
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

        public InputVector3()
        {
            x = new InputNumber(0);
            y = new InputNumber(0);
            z = new InputNumber(0);
        }

        /// <summary>
        /// Wraps each component of an existing vector in its own constant block, so (1, 2, 3)
        /// becomes three InputNumber blocks holding 1, 2 and 3.
        /// </summary>
        public InputVector3(Vector3 vector3)
        {
            x = new InputNumber(vector3.x);
            y = new InputNumber(vector3.y);
            z = new InputNumber(vector3.z);
        }

        public override Vector3 RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // Relies on all three inputs being set, which both constructors ensure; X, Y and Z are
            // evaluated in that order.
            return new Vector3(x.Run(ubb), y.Run(ubb), z.Run(ubb));
        }
    }
}
