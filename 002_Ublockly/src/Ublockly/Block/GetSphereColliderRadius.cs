/*
 * Value block that reads the radius of the SphereCollider on the GameObject given by its input.
 * Each failure along the way raises a warning rather than returning a default: an empty slot, a
 * null object or no SphereCollider.
 */
using UnityEngine;
namespace Ublockly.Block
{
    /// <summary>
    /// 获取球体碰撞器半径
    /// </summary>
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.Both, Category = "GameObject/ColliderModule",
        ShowdowBlocksXML = "<value name=\"gameObject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>",
         PreviousConnection = null, nextStatement = null, 
        env = BlockAttribute.ExecuteEnvironment.Safe)]
    public class GetSphereColliderRadius : InputValue<float>
    {
        /// <summary>
        /// 游戏对象
        /// </summary>
        [SerializeField, BlockField("gameObject", 1)]
        public InputValue<GameObject> gameObject;
        /// <summary>
        /// 运行时调用此成员方法
        /// </summary>
        /// <returns>工具栏目标值</returns>
        public override float RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            // The input's BlockField name "gameObject" matches the value name in ShowdowBlocksXML,
            // where its default is the SelfGameObject shadow.
            GameObject GameObjectComp = gameObject.Run(ubb);
            if (GameObjectComp == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到要修改的游戏对象");

            }
            // When an object carries several SphereColliders, GetComponent returns only the first,
            // and that one is read.
            SphereCollider com = GameObjectComp.GetComponent<SphereCollider>();
            if (com == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到球体碰撞器组件");
            }
            return com.radius;
        }
    }
}
