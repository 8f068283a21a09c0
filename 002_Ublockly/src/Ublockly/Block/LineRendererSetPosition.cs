/*
 * Command block that moves one point of a LineRenderer to a given Vector3, using index 0 and the
 * origin when those inputs are empty. Both inputs are evaluated before the renderer slot is
 * checked, so they run even when the command then throws a warning.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 30, Category = "GameObject/LineRender", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"line\"><shadow type = \"" + Ublockly.ToolboxItems.LineRender.SelfLineRenderer + "\"></shadow></value>")]
    public class LineRendererSetPosition : Command
    {
        [SerializeField, BlockField("line", 1)]
        public InputValue<LineRenderer> line;
        [SerializeField, BlockField("index", 2)]
        public InputValue<float> index;
        [SerializeField, BlockField("position", 3)]
        public InputValue<Vector3> position;
        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            float _index = index == null ? 0 : index.Run(ubb);
            Vector3 _position = position == null ? Vector3.zero : position.Run(ubb);

            if (line == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "线渲染器组件凹槽为空");
            }
            LineRenderer go = line.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到线渲染器组件");
            }

            // The index is truncated by the int cast, so an input of 1.8 writes the second point
            // (index 1).
            go.SetPosition((int)_index, _position);
            return false;
        }

    }
}
