/*
 * Value block that returns the Animator attached to the GameObject supplied by its input; an empty
 * slot or an input that resolves to null raises a warning.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.Both, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Safe, PreviousConnection = null, nextStatement = null, Category = "GameObject/Animation", BlockOrder = 200)]
    public class GetAnimator : InputValue<Animator>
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
        public override Animator RunInternal(GameObject o, UBlockBehaviour ubb)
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

            // No check follows, so an object without an Animator yields null; a consumer such as
            // GetAnimatorIsPlay, whose Animator input is checked for null, reports that case
            // itself.
            return gameObject.GetComponent<Animator>();
        }
    }
}
