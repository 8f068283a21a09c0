/*
 * Command block that sets how many points a LineRenderer draws. The count comes from a float input
 * and is 1 when that input is empty, and an empty or unresolved renderer raises a warning
 * exception.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 20, Category = "GameObject/LineRender", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"line\"><shadow type = \"" + Ublockly.ToolboxItems.LineRender.SelfLineRenderer + "\"></shadow></value>")]
    public class LineRendererPositionCount : Command
    {
        [SerializeField, BlockField("line", 1)]
        public InputValue<LineRenderer> line;
        [SerializeField, BlockField("count", 2)]
        public InputValue<float> count;
        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            float _count = count == null ? 1 : count.Run(ubb);

            if (line == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "线渲染器组件凹槽为空");
            }
            LineRenderer go = line.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到线渲染器组件");
            }
            // The int cast truncates toward zero, so 2.9 gives 2 points and 0.5 gives 0.
            go.positionCount = (int)_count;
            return false;
        }

    }
}
