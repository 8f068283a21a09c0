/*
 * Command block that sets the main texture offset on a LineRenderer's shared material, using a
 * zero offset when the "offset" input is empty. The offset is read before the renderer checks,
 * each of which raises a warning exception.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 40, Category = "GameObject/LineRender", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"line\"><shadow type = \"" + Ublockly.ToolboxItems.LineRender.SelfLineRenderer + "\"></shadow></value>")]
    public class LineRendererSharedMaterialMainTextureOffset : Command
    {
        [SerializeField, BlockField("line", 1)]
        public InputValue<LineRenderer> line;
        [SerializeField, BlockField("offset", 2)]
        public InputValue<Vector2> offset;
        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            Vector2 _offset = offset == null ? Vector2.zero : offset.Run(ubb);
            if (line == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "线渲染器组件凹槽为空");
            }
            LineRenderer go = line.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到线渲染器组件");
            }

            // sharedMaterial edits the material the renderer points to rather than a per-renderer
            // copy, so every renderer using that material shows the new offset.
            go.sharedMaterial.mainTextureOffset = _offset;
            return false;
        }

    }
}
