/*
 * Sets the size of the BoxCollider2D on a GameObject from a Vector2 input, whose XML shadow
 * defaults X and Y to 0. A missing object slot or object raises an error, while a missing collider
 * raises only a warning.
 */
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 设置2D碰撞器的尺寸
    /// </summary>
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.Both, env = BlockAttribute.ExecuteEnvironment.Safe,
            Category = "GameObject/Collider2D",
                    ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\" ></shadow></value>" +
                    "<value name=\"size\"><shadow type=\"Ublockly.Block.InputVector2\" ></shadow>" +
                    "<shadow type=\"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\">" +
                    "<field name=\"VALUE\">0</field></shadow></value>" +
                    "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class SetBoxCollider2DSize : Command
    {
        /// <summary>
        /// 游戏对象
        /// </summary>
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        /// <summary>
        /// 2D碰撞器尺寸
        /// </summary>
        [SerializeField, BlockField("size", 2)]
        public InputValue<Vector2> size;
        /// <summary>
        /// 运行时调用此成员方法
        /// </summary>
        /// <returns>工具栏目标值</returns>
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject comp = gameObject.Run(ubb);
            if (comp == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }

            // The collider is looked up here only to test for it and looked up again below to
            // assign; with several BoxCollider2D components, GetComponent returns the first each
            // time.
            if (comp.GetComponent<BoxCollider2D>() == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到2D矩形碰撞器组件(BoxCollider2D)");
            }
            // The size input runs only after the collider check passes; an empty slot sets the
            // size to (0, 0).
            Vector2 ValueA = size == null ? Vector2.zero : size.Run(ubb);
            comp.GetComponent<BoxCollider2D>().size = ValueA;
            return false;
        }
    }
}
