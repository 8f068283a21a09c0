/*
 * Creates a new array whose length comes from COUNT truncated to int, with every element at its
 * default value; an empty slot gives a length of one.
 */
using System;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both,
        PreviousConnection = null,
        nextStatement = null,
        BlockOrder = 1,
        Category = "Collection/Array",
        ShowdowBlocksXML = @"<value name=""COUNT""><shadow type = ""Ublockly.Block.InputNumber""><field name = ""VALUE"">1</field></shadow></value>")]
    public class NewArray<T> : InputValue<T[]>
    {
        [SerializeField]
        [BlockField("COUNT", 1)]
        public InputValue<float> count;

        public override T[] RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            int c = count == null ? 1 : (int)count.Run(ubb);
            // For example, a count of 2.7 gives two elements, and a negative count makes array
            // creation throw an OverflowException.
            return new T[c];
        }
    }
}
