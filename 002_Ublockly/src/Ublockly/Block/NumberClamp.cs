/*
 * Block that limits a number to a range given by min and max inputs; the shadow XML seeds value 5,
 * min 1 and max 3.
 */
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        Category = "Operations", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"value\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">5</field></shadow></value>" +
        "<value name=\"min\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>" +
        "<value name=\"max\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">3</field></shadow></value>", env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class NumberClamp : InputValue<float>
    {
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<float> value;
        [SerializeField]
        [BlockField("min", 2)]
        public InputValue<float> min;
        [SerializeField]
        [BlockField("max", 3)]
        public InputValue<float> max;

        public NumberClamp()
        {
        }

        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Each missing input counts as 0 rather than failing.
            float pvalue = value == null ? 0 : value.Run(ubb);
            float pmin = min == null ? 0 : min.Run(ubb);
            float pmax = max == null ? 0 : max.Run(ubb);
            // Mathf.Clamp returns min when the value is below it and max when the value is above
            // it, so with the shadow defaults 5 becomes 3, and a value of 0.5 would become 1.
            return Mathf.Clamp(pvalue,pmin,pmax);
        }
    }
}
