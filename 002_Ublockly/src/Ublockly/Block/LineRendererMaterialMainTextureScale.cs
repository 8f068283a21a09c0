/*
 * Command block that sets the main texture scale of a LineRenderer's material from its "scale"
 * input, using (1, 1) when that input is empty. The scale input is evaluated before the renderer
 * slot is checked, so it still runs when the command then throws a warning exception.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 10, Category = "GameObject/LineRender", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"line\"><shadow type = \"" + Ublockly.ToolboxItems.LineRender.SelfLineRenderer + "\"></shadow></value>")]
    public class LineRendererMaterialMainTextureScale : Command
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

            // Writing through material gives this renderer its own material instance in Unity, so
            // other renderers that share the original material are not affected.
            go.material.mainTextureScale = _scale;
            return false;
        }

    }
}
