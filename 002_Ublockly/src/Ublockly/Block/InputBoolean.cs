/*
 * Constant block that yields the fixed true or false value held in its serialized VALUE field.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe, BackGroundColor = 120,
        Category = "Operations", BlockOrder = 20, PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class InputBoolean : InputValue<bool>
    {
        /// <summary>
        /// Holds the value set on the block's VALUE field; it starts as true with the parameterless
        /// constructor.
        /// </summary>
        [SerializeField]
        [BlockField("VALUE", 1)]
        public bool value;

        /// <summary>
        /// 默认值为true
        /// </summary>
        public InputBoolean()
        {
            value = true;
        }

        /// <summary>
        /// 给定值
        /// </summary>
        /// <param name="i"></param>
        public InputBoolean(bool i)
        {
            value = i;
        }

        /// <summary>
        /// Returns the stored value unchanged and ignores both the game object and the behaviour.
        /// </summary>
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            return value;
        }
    }
}
