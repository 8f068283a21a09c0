/*
 * Sets the radius of the SphereCollider on a GameObject given by an input. The XML defaults the
 * target to SelfGameObject and the radius to 5. Every failure raises a warning.
 */
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 设置球体碰撞器半径
    /// </summary>
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.Both, Category = "GameObject/ColliderModule",
        ShowdowBlocksXML = "<value name=\"gameobj\"><shadow  type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>" +
                           "<value name=\"radius\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">5</field></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Safe)]
    public class SetGameObjectSphereColliderRadius : Command
    {
        /// <summary>
        /// 游戏对象
        /// </summary>
        [SerializeField, BlockField("gameobj", 1)]
        public InputValue<GameObject> gameObject;
        /// <summary>
        /// 球体碰撞器半径
        /// </summary>
        [SerializeField, BlockField("radius", 2)]
        public InputValue<float> radius;

        /// <summary>
        /// 运行时调用此成员方法
        /// </summary>
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            // The object input is registered under "gameobj", the name its slot has in
            // ShowdowBlocksXML, even though the C# field is called gameObject.
            GameObject GameObjectComp = gameObject.Run(ubb);
            if (GameObjectComp == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到要修改的游戏对象");

            }
            SphereCollider com = GameObjectComp.GetComponent<SphereCollider>();
            if (com == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到球体碰撞器组件");
            }
            // The radius input is evaluated only after the object and collider checks pass; an
            // empty radius slot sets the radius to 0, not the 5 shown in the XML shadow.
            float Radiv = radius == null ? 0.0f : radius.Run(ubb);
            com.radius = Radiv;
            return false;
        }
    }
}
