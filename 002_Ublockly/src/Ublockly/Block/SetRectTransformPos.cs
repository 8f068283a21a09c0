/*
 * Command block that sets a RectTransform's anchoredPosition from a Vector2 slot. The vector is
 * read first, with (0, 0) as the fallback, and then the RectTransform slot is checked. Failures
 * throw a plain Exception, not UBlockExecuteErrorException.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 设置矩形变换二维位置指令 运行环境的块
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.scene, Category = "", env = BlockAttribute.ExecuteEnvironment.InScene, BlockOrder = 5, ShowdowBlocksXML = "<value name=\"rectTransform\"><shadow type=\"Ublockly.Block.SelfRectTransform\"></shadow></value>" +
        "<value name=\"vector2\"><shadow type = \"Ublockly.Block.InputVector2\"></shadow>" +
        "<shadow type = \"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\">" +
        "<field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\">" +
        "<field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class SetRectTransformPos : Ublockly.Command
    {
        /// <summary>
        /// Slot yielding the RectTransform to move.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("rectTransform", 1)]
        public InputValue<RectTransform> rectTransform;
        /// <summary>
        /// The field is named pos but is registered under the block field name "vector2", which the
        /// shadow XML above uses.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("vector2", 2)]
        public InputValue<Vector2> pos;

        public SetRectTransformPos()
        {

        }

        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // Named vec3 but holds a Vector2. An empty slot gives Vector2.zero, which puts the
            // pivot on the anchor reference point.
            Vector2 vec3 = pos == null ? Vector2.zero : pos.Run(ubb);
            if (rectTransform == null)
            {
                throw new Exception("二维向量未放入块");
            }
            RectTransform rt = rectTransform.Run(ubb);
            if (rt == null)
            {
                throw new Exception("找不到二维向量");
            }
            // anchoredPosition is relative to the anchors. With centred anchors, (10, -20) places
            // the pivot 10 units right of and 20 units below the anchor point.
            rt.anchoredPosition = vec3;
            return false;

        }


    }
}
