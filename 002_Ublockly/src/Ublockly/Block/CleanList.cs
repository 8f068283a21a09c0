/*
 * Provides generic list blocks for the visual scripting runtime. Four commands clear a list,
 * append one element, insert one element at a 1-based position, and append a whole second list.
 * Three value blocks test membership, make a copy and count matching elements. Every block first
 * checks that its input slots are wired, then runs the wired input blocks with Run(ubb) and works
 * on the List<T> they return. The commands change that list object in place, so any other holder
 * of the same list sees the change; ListCopy is the block that builds a new list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame,
        Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = "null", nextStatement = "null",
        BlockOrder = 70
    )]
    //MultiFrame 表示该块允许跨帧执行，即执行过程完成前停止块和动画，并且可以在之后恢复
    public class CleanList<T> : Command
    {
        [SerializeField, BlockField(order: 1, name: "TList")]
        public InputValue<List<T>> TList;

        /// <summary>
        /// Empties the list returned by TList with List.Clear. Count becomes 0 but the same list
        /// object is kept, so a variable or another block holding it sees an empty list afterwards.
        /// </summary>
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // A missing input block and an input block that yields null get different messages, so
            // the user can tell the two cases apart.
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }
            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            list.Clear();

            // Returns false, as each command in this file does once its work is done.
            return false;
        }
    }



    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame,
        Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = "null", nextStatement = "null",
        BlockOrder = 10
    )]
    //MultiFrame 表示该块允许跨帧执行，即执行过程完成前停止块和动画，并且可以在之后恢复
    public class ListAdd<T> : Command
    {
        [SerializeField, BlockField(order: 1, name: "TList")]
        public InputValue<List<T>> TList;
        [SerializeField, BlockField(order: 2, name: "A")]
        public InputValue<T> A;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }
            // Both slots are checked before either input block runs, so a missing element aborts
            // before the list input is evaluated.
            if (A == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定添加元素");
            }
            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            T a = A.Run(ubb);
            // For an unconstrained T this comparison is false for every value type. Only a null
            // reference element can raise this error.
            if (a == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "插入元素为空");
            }
            list.Add(a);

            return false;
        }
    }

    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame,
        Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = "null", nextStatement = "null",
        BlockOrder = 20,
        ShowdowBlocksXML = "<value name=\"position\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>"
    )]
    //MultiFrame 表示该块允许跨帧执行，即执行过程完成前停止块和动画，并且可以在之后恢复
    public class ListAddAtPos<T> : Command
    {
        [SerializeField, BlockField(order: 1, name: "TList")]
        public InputValue<List<T>> TList;
        /// <summary>
        /// Position is 1-based and arrives as a float; the shadow block in the attribute gives it
        /// the default 1, the front of the list.
        /// </summary>
        [SerializeField, BlockField(order: 2, name: "position")]
        public InputValue<float> position;
        [SerializeField, BlockField(order: 3, name: "value")]
        public InputValue<T> value;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }

            if (position == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定位置");
            }

            if (value == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定添加元素");
            }
            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            // Converts the 1-based position to a 0-based index, truncating toward zero, then
            // clamps it to 0..Count so Insert gets an index in range. With 3 elements, 2.7 gives
            // (int)1.7 = 1, before the second element. Positions 0 or -5 give 0, the front, and 10
            // gives 9, clamped to 3, an append.
            int index = (int)(position.Run(ubb) - 1);
            if (index < 0)
            {
                index = 0;
            } else if (index > list.Count)
            {
                index = list.Count;
            }
            // The element input runs only after the list and position inputs, so the three input
            // blocks are evaluated in slot order.
            T a = value.Run(ubb);
            if (a == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "插入元素为空");
            }
            list.Insert(index, a);
            

            return false;
        }
    }

    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame,
        Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = "null", nextStatement = "null",
        BlockOrder = 30
    )]
    //MultiFrame 表示该块允许跨帧执行，即执行过程完成前停止块和动画，并且可以在之后恢复
    public class ListAddRange<T> : Command
    {
        [SerializeField, BlockField(order: 1, name: "TList")]
        public InputValue<List<T>> TList;
        [SerializeField, BlockField(order: 2, name: "TList2")]
        public InputValue<List<T>> TList2;

        /// <summary>
        /// Appends every element of the second list, in its order, to the end of the first; the
        /// second list is only read.
        /// </summary>
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }
            if (TList2 == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定添加元素");
            }
            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            List<T> list2 = TList2.Run(ubb);
            if (list2 == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            list.AddRange(list2);

            return false;
        }
    }

    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame,
        Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = null, nextStatement = null,
        BlockOrder = 110
    )]
    //MultiFrame 表示该块允许跨帧执行，即执行过程完成前停止块和动画，并且可以在之后恢复
    public class ListContains<T> : InputValue<bool>
    {
        [SerializeField, BlockField(order: 1, name: "TList")]
        public InputValue<List<T>> TList;
        [SerializeField, BlockField(order: 2, name: "A")]
        public InputValue<T> A;

        /// <summary>
        /// Evaluates the list, then the element, and answers with List.Contains. That uses the
        /// default equality comparer for T, so reference types without an Equals override match
        /// only the identical instance.
        /// </summary>
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }
            if (A == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定元素");
            }
            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            T a = A.Run(ubb);
            if (a == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "查找元素为空");
            }
            return list.Contains(a);
        }
    }

    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame,
        Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = null, nextStatement = null,
        BlockOrder = 140
    )]
    //MultiFrame 表示该块允许跨帧执行，即执行过程完成前停止块和动画，并且可以在之后恢复
    public class ListCopy<T> : InputValue<List<T>>
    {
        [SerializeField, BlockField(order: 1, name: "TList")]
        public InputValue<List<T>> TList;

        /// <summary>
        /// Returns a shallow copy: a new List&lt;T&gt; with the same elements in the same order.
        /// Adding to or removing from the copy leaves the source list unchanged, while
        /// reference-type elements stay shared.
        /// </summary>
        public override List<T> RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }
            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            return new List<T>(list);

        }
    }

    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame,
        Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = null, nextStatement = null,
        BlockOrder = 130
    )]
    //MultiFrame 表示该块允许跨帧执行，即执行过程完成前停止块和动画，并且可以在之后恢复
    public class ListCount<T> : InputValue<float>
    {
        [SerializeField, BlockField(order: 1, name: "A")]
        public InputValue<T> A;
        [SerializeField, BlockField(order: 2, name: "TList")]
        public InputValue<List<T>> TList;

        /// <summary>
        /// Counts the list elements equal to A using A's Equals and returns the count as a float.
        /// For list [2, 5, 2] and A = 2 the result is 2; for an empty list it is 0.
        /// </summary>
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Unlike the other blocks here, the element slot is checked and run before the list
            // slot.
            if (A == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定元素");
            }
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }
            T a = A.Run(ubb);
            if (a == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "查找元素为空");
            }
            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            float result = 0;
            foreach (T t in list)
            {
                // Equals is called on a, which is known to be non-null, so null entries in the
                // list are compared without throwing and simply don't match.
                if (a.Equals(t))
                {
                    ++result;
                }
            }
            return result;
        }
    }
}
