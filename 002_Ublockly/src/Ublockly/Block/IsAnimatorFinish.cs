/*
 * Boolean block that reports whether the current state on the Animator's first layer has played
 * through at least once. It resolves the object from its input and reads the normalizedTime of
 * layer 0.
 */
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 判断动作是否播放完毕
    /// </summary>
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.Both, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Safe, PreviousConnection = null, nextStatement = null, Category = "GameObject/Animation", BlockOrder = 200)]
    public class IsAnimatorFinish : InputValue<bool>
    {
        /// <summary>
        /// 游戏对象
        /// </summary>
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;
        /// <summary>
        /// 运行时调用此成员方法
        /// </summary>
        /// <returns>工具栏目标值</returns>
        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            if (gameobject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象凹槽为空");
            }
            GameObject gameObject = gameobject.Run(ubb);
            if (gameObject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象内容为空");
            }

            // normalizedTime holds the number of whole passes in its integer part, so 0.8 returns
            // false while 1.0 or 1.3 returns true; a looping state keeps growing past 1 and so
            // stays true.
            if (gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
            {
                return true;
            }
            return false;
        }
    }
}
