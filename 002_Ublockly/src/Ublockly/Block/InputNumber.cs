/*
 * Constant block that yields the float stored in its serialized VALUE field.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe, BackGroundColor = 120,
        Category = "Operations", BlockOrder = 2, PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class InputNumber : InputValue<float>
    {
        /// <summary>
        /// Holds the number set on the block; it starts at 0 with the parameterless constructor.
        /// </summary>
        [SerializeField]
        [BlockField("VALUE", 1)]
        public float value;

        /// <summary>
        /// 默认值为0
        /// </summary>
        public InputNumber()
        {
            value = 0;
        }

        /// <summary>
        /// 给定值
        /// </summary>
        /// <param name="i"></param>
        public InputNumber(float i)
        {
            // Lets code build a number block directly, as InputVector3 does for each of its axis
            // inputs.
            value = i;
        }

        public override float RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            return value;
        }
    }
}
