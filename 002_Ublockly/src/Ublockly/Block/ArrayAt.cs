/*
 * Reads one element from an array produced by another block, using a one-based position that is
 * clamped into the array's bounds instead of failing when it is out of range.
 */
using System;
using UnityEngine;
namespace Ublockly.Block
{
    /// <summary>
    /// 获取指定索引处的数组元素
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both,
        PreviousConnection = null,
        nextStatement = null,
        BlockOrder = 20,
        Category = "Collection/Array",
        ShowdowBlocksXML = @"<value name=""position""><shadow type = ""Ublockly.Block.InputNumber""><field name = ""VALUE"">1</field></shadow></value>")]
    public class ArrayAt<T> : InputValue<T>
    {
        [SerializeField]
        [BlockField("ARRAY", 1)]
        public InputValue<T[]> array;

        [SerializeField]
        [BlockField("position", 2)]
        public InputValue<float> position;

        public override T RunInternal(GameObject o, UBlockBehaviour ubb)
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
            // The position is one-based and truncated toward zero before the shift, so 2.9 becomes
            // index 1 and 0 becomes -1, which the next check raises to 0.
            int pos = (int)position.Run(ubb) - 1;
            if (pos < 0)
            {
                pos = 0;
            }
            else if (pos >= ary.Length)
            {
                // A position past the end reads the last element; for example, 5 on a
                // three-element array gives index 2.
                pos = ary.Length - 1;
            }

            return ary[pos];
        }
    }
}
