/*
 * Value block that yields the world-space forward direction of a Transform supplied by its
 * transform input. An empty input slot or a null Transform throws a plain Exception.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 获取物体的正前方向
    /// </summary>
    [Serializable]
    [Block(new[] { BlockAttribute.CrossFrameType.LuaScript }, BlockOrder = 200, Category = "GameObject/3DGameObjectAttr", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Common, ShowdowBlocksXML = "<value name=\"transform\"><shadow type = \"Ublockly.Block.SelfTransform\"></shadow></value>")]
    public class TransformForward : InputValue<Vector3>
    {
        [SerializeField]
        [BlockField("transform", 1)]
        public InputValue<Transform> transform = null;

        public TransformForward() { }

        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (transform == null)
                throw new Exception("三维变换未放入块");
            Transform cTransform = transform.Run(ubb);
            if (cTransform == null)
                throw new Exception("找不到三维变换");

            // forward is the unit vector of the local Z axis in world space; e.g. a Transform
            // turned 90 degrees about Y gives (1,0,0).
            return cTransform.forward;
        }
    }
}
