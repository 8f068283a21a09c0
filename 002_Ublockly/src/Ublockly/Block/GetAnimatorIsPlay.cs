/*
 * Boolean block that reports whether an Animator's current state on a given layer matches a named
 * state. It builds the full path "layer name.state name" and asks the layer's current
 * AnimatorStateInfo whether IsName matches it. The layer number is treated as 1-based, and the XML
 * defaults the layer name to "Base Layer".
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.Both, ShowdowBlocksXML = "<value name=\"layer\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>"+
            "<value name=\"name\"><shadow  type = \"Ublockly.Block.InputString\" ><field name = \"VALUE\"></field></shadow></value>" +
            "<value name=\"layer\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>" +
            "<value name=\"layer_name\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\">Base Layer</field></shadow></value>", PreviousConnection = null, nextStatement = null, 
        env = BlockAttribute.ExecuteEnvironment.Safe, Category = "GameObject/Animation", BlockOrder = 200)]
    public class GetAnimatorIsPlay : InputValue<bool>
    {
        /// <summary>
        /// 动画状态机
        /// </summary>
        [SerializeField, BlockField("animator", 1)]
        public InputValue<Animator> animator;

        /// <summary>
        /// 状态层
        /// </summary>
        [SerializeField, BlockField("layer", 2)]
        public InputValue<float> layer;
        /// <summary>
        /// 状态层名
        /// </summary>
        [SerializeField, BlockField("layer_name", 3)]
        public InputValue<string> layer_name;
        /// <summary>
        /// 动作名
        /// </summary>
        [SerializeField, BlockField("name", 4)]
        public InputValue<string> name;

        /// <summary>
        /// 运行时调用此成员方法
        /// </summary>
        /// <returns>工具栏目标值</returns>
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // All three plain inputs are evaluated before the Animator is checked; empty name or
            // layer-name slots become empty strings and an empty layer slot becomes 0.
            string NAME = name == null ? string.Empty : name.Run(ubb);
            string Layername = layer_name == null ? string.Empty : layer_name.Run(ubb);
            float layerValue = layer == null ? 0 : layer.Run(ubb);
            if (animator == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "动画状态机凹槽为空");
            }
            Animator animatorComp = animator.Run(ubb);
            if (animatorComp == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到动画状态机组件");
            }

            // The layer is turned into an index by truncating and subtracting one: layer 1, layer
            // name "Base Layer" and name "Run" test index 0 against "Base Layer.Run", and layer
            // 2.7 truncates to 2 and tests index 1.
            if (animatorComp.GetCurrentAnimatorStateInfo((int)layerValue - 1).IsName(Layername + "." + NAME))
            {
                return true;
            }
            return false;
        }
    }
}
