/*
 * Resets every element of the array from its input slot to the default value of its element type
 * and keeps the length; an unset slot or a null array raises a block error.
 */
using System;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    /// <summary>
    /// 清空数组
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both, Category = "Collection/Array",
        BlockOrder = 30)]
    public class CleanArray<T> : Command
    {
        /// <summary>
        /// 待清空的数组
        /// </summary>
        [SerializeField]
        [BlockField("array", 1)]
        public InputValue<T[]> array;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (array == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未设置数组");
            }
            T[] ary = array.Run(ubb);
            if (ary == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "数组为空引用");
            }
            // The array is cleared in place, so any other block holding this same array object
            // sees the default values afterwards.
            Array.Clear(ary, 0, ary.Length);
            return false;
        }
    }
}
