/*
 * Constant text block that yields the string stored in its serialized VALUE field.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe, BackGroundColor = 120,
        Category = "Text", BlockOrder = 1, PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class InputString : InputValue<string>
    {
        /// <summary>
        /// RunInternal returns this field unchanged.
        /// </summary>
        [SerializeField]
        [BlockField("VALUE", 1)]
        public string value;

        /// <summary>
        /// 默认值为空，并不是null
        /// </summary>
        public InputString()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// 给定值
        /// </summary>
        /// <param name="i"></param>
        public InputString(string i)
        {
            // The parameterless constructor routes here with string.Empty, so a fresh block yields
            // empty text; a null argument is stored as is and then returned as null.
            value = i;
        }

        public override string RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            return value;
        }
    }
}
