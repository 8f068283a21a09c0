/*
 * Reports how many elements an input array has, as a float so the result can feed numeric blocks;
 * an unset slot or a null array raises a block execution error.
 */
using System;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both,
       PreviousConnection = null,
       nextStatement = null,
       BlockOrder = 40,
       Category = "Collection/Array")]
    public class ArrayLength<T> : InputValue<float>
    {
        [SerializeField]
        [BlockField("ARRAY", 1)]
        public InputValue<T[]> array;
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (array == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定数组");
            }
            T[] ary = array.Run(ubb);
            if (ary == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "数组为空");
            }
            // Length counts every slot, including slots that still hold default values; for
            // example, a fresh three-slot array gives 3.
            return ary.Length;

        }
    }
}
