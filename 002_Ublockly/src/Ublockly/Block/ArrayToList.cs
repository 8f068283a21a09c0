/*
 * Converts the array from its input slot into a new List with the same elements in the same order,
 * and raises a block error when the slot is empty or yields null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both,
        PreviousConnection = null,
        nextStatement = null,
        BlockOrder = 60,
        Category = "Collection/Array")]
    public class ArrayToList<T> : InputValue<List<T>>
    {
        [SerializeField]
        [BlockField("TArray", 1)]
        public InputValue<T[]> TArray;
        public override List<T> RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (TArray == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定数组");
            }
            T[] ary = TArray.Run(ubb);
            if (ary == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "数组为空");
            }
            // The list gets its own storage, so adding or removing items later leaves the source
            // array untouched.
            return new List<T>(ary);
        }
    }
}
