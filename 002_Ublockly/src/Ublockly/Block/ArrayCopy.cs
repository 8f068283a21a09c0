/*
 * Produces a new array holding the same elements as the input array, so later writes to one array
 * do not change the other.
 */
using System;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both,
       PreviousConnection = null,
       nextStatement = null,
       BlockOrder = 50,
       Category = "Collection/Array")]
    public class ArrayCopy<T> : InputValue<T[]>
    {
        [SerializeField]
        [BlockField("array", 1)]
        public InputValue<T[]> array;

        public override T[] RunInternal(GameObject o, UBlockBehaviour ubb)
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
            // Clone makes a shallow copy, so for reference types both arrays point at the same
            // element objects.
            return (T[])ary.Clone();
        }
    }
}
