/*
 * Block that samples an animation curve at a given time and returns the curve's value at that
 * point.
 */
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe, Category = "Operations",
        PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"Time\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>", env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class EvaluateAnimationCurve : InputValue<float>
    {
        [SerializeField]
        [BlockField("AnimationCurve", 1)]
        public InputValue<AnimationCurve> A;
        [SerializeField]
        [BlockField("Time", 2)]
        public InputValue<float> Time;

        public EvaluateAnimationCurve()
        {
        }

        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // A missing curve input or a null curve aborts with a warning exception, because there
            // is nothing to evaluate.
            if (A == null)
                throw new UBlockExecuteWarningException(ubb, this, "未设置曲线");
            AnimationCurve c = A.Run(ubb);
            if (c == null)
                throw new UBlockExecuteWarningException(ubb, this, "曲线为空");
            // A missing time input only logs a warning and leaves the time at 0, so the curve is
            // sampled at time 0 rather than failing.
            float v = 0f;
            if (Time == null)
                Debug.LogWarning("未设置时间");
            else
                v = Time.Run(ubb);
            float e = c.Evaluate(v);
            return e;
        }
    }
}
