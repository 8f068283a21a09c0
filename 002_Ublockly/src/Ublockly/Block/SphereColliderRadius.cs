/*
 * Sets the radius of the SphereCollider on the object the block runs on, passed in as o, rather
 * than on an object from an input; the radius XML default is 5.
 */
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 设置球体碰撞器半径
    /// </summary>
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.Both, ShowdowBlocksXML = "<value name=\"radius\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">5</field></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Safe, Category = "GameObject/ColliderModule")]
    public class SphereColliderRadius : Command
    {
        /// <summary>
        /// 球体碰撞器半径
        /// </summary>
        [SerializeField, BlockField("radius", 1)]
        public InputValue<float> radius;

        /// <summary>
        /// 运行时调用此成员方法
        /// </summary>
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {

            // A missing collider raises a warning before the radius input is evaluated; an empty
            // radius slot sets the radius to 0.
            if (o.GetComponent<SphereCollider>() == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到球体碰撞器组件");
            }
            float Radiv = radius == null ? 0.0f : radius.Run(ubb);
            o.GetComponent<SphereCollider>().radius = Radiv;
            return false;
        }
    }
}
