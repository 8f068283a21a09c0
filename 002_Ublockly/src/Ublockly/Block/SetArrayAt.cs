/*
 * Writes a value into an array at a one-based position, and checks that all three slots are filled
 * before evaluating any of them. Out-of-range positions are clamped to the first or last element
 * instead of failing.
 */
using System;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both,
        BlockOrder = 10,
        Category = "Collection/Array",
        ShowdowBlocksXML = @"<value name=""position""><shadow type = ""Ublockly.Block.InputNumber""><field name = ""VALUE"">1</field></shadow></value>")]
    public class SetArrayAt<T> : Command
    {
        [SerializeField]
        [BlockField("T", 1)]
        public InputValue<T[]> array;

        [SerializeField]
        [BlockField("position", 2)]
        public InputValue<float> position;

        [SerializeField]
        [BlockField("Value", 3)]
        public InputValue<T> value;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (array == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未设置数组");
            }

            if (position == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未设置位置");
            }

            if (value == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未设置元素");
            }

            // The typed array is viewed as System.Array so that SetValue can store into it; it is
            // the same object, so the write is visible to every holder of that array.
            Array ary = array.Run(ubb);
            if (ary == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "数组为空引用");
            }
            // For example, on a three-element array, position 5 gives index 4, which is clamped to
            // 2, and position 0 gives -1, which is raised to 0.
            int pos = (int)position.Run(ubb) - 1;
            if (pos < 0)
            {
                pos = 0;
            }
            else if (pos >= ary.Length)
            {
                pos = ary.Length - 1;
            }
            T val = value.Run(ubb);
            // Only reference or nullable values can be null here; value types such as float always
            // pass this check.
            if (val == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "值为空");
            }
            ary.SetValue(val, pos);
            return false;
        }

    }

}
