/*
 * Command block that sets the main texture scale on a LineRenderer's shared material, using (1, 1)
 * when the "scale" input is empty. The scale is evaluated before the renderer checks, each of
 * which raises a warning exception.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 50, Category = "GameObject/LineRender", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"line\"><shadow  type = \"" + Ublockly.ToolboxItems.LineRender.SelfLineRenderer + "\"></shadow></value>")]
    public class LineRendererSharedMaterialMainTextureScale : Command
    {
        [SerializeField, BlockField("line", 1)]
        public InputValue<LineRenderer> line;
        [SerializeField, BlockField("scale", 2)]
        public InputValue<Vector2> scale;
        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            Vector2 _scale = scale == null ? new Vector2(1, 1) : scale.Run(ubb);
            if (line == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "线渲染器组件凹槽为空");
            }
            LineRenderer go = line.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到线渲染器组件");
            }

            // Because the shared material is changed, every renderer using it gets the new scale,
            // unlike the block that writes through material.
            go.sharedMaterial.mainTextureScale = _scale;
            return false;
        }

    }
}
