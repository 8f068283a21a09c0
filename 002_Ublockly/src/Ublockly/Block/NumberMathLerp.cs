/*
 * Block that interpolates between min and max by a time fraction; the shadow XML seeds time 0, min
 * 1 and max 3.
 */
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        Category = "Operations", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"time\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>" +
        "<value name=\"min\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>" +
        "<value name=\"max\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">3</field></shadow></value>", env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class NumberMathLerp : InputValue<float>
    {
        [SerializeField]
        [BlockField("time", 1)]
        public InputValue<float> time;
        [SerializeField]
        [BlockField("min", 2)]
        public InputValue<float> min;
        [SerializeField]
        [BlockField("max", 3)]
        public InputValue<float> max;

        public NumberMathLerp()
        {
        }

        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Each missing input counts as 0 rather than failing.
            float pt = time == null ? 0 : time.Run(ubb);
            float pmin = min == null ? 0 : min.Run(ubb);
            float pmax = max == null ? 0 : max.Run(ubb);
            // Mathf.Lerp clamps the fraction to the range 0 to 1, so time 0.5 with min 1 and max 3
            // gives 2, while time 2 still gives 3 and time -1 gives 1.
            return Mathf.Lerp(pmin,pmax,pt);
        }
    }
}
