/*
 * Command block that moves a Transform to a world-space position. The Vector3 slot is read first,
 * defaulting to (0, 0, 0), and then the Transform slot is checked. Failures throw a plain
 * Exception rather than UBlockExecuteErrorException.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 设置变换三维位置指令 运行环境的块
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.scene, Category = "", env = BlockAttribute.ExecuteEnvironment.InScene, BlockOrder = 1, ShowdowBlocksXML = "<value name=\"transform\"><shadow type=\"Ublockly.Block.SelfTransform\" ></shadow></value>" +
        "<value name=\"pos\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
        "<shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\">" +
        "<field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\">" +
        "<field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\">" +
        "<field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class SetTransformPos : Ublockly.Command
    {
        /// <summary>
        /// Slot yielding the Transform to move.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("transform", 1)]
        public InputValue<Transform> transform;
        [UnityEngine.SerializeField]
        [BlockField("pos", 2)]
        public InputValue<Vector3> pos;

        public SetTransformPos()
        {

        }

        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            Vector3 vec3 = pos == null ? Vector3.zero : pos.Run(ubb);
            if (transform == null)
            {
                throw new Exception("三维变换未放入块");
            }
            Transform tf = transform.Run(ubb);
            if (tf == null)
            {
                throw new Exception("找不到三维变换");
            }
            // position is in world space, so pos (1, 2, 3) puts the object at world (1, 2, 3) even
            // under a moved or scaled parent. Its localPosition changes to compensate.
            tf.position = vec3;
            return false;

        }


    }
}
