using System;
using System.Collections.Generic;
using Ublockly;
using UnityEngine;

namespace Ublockly.Block
{
    #region//prodedure for learning
    /// <summary>
    /// Block thats represents list .
    /// </summary>
    /// <typeparam name="T">list</typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, BlockOrder = 1, Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, PreviousConnection = null, nextStatement = null)]
    [Serializable]
    public class NewList<T> : InputValue<List<T>>
    {
        /// <summary>
        /// Run InputVar for get value.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override List<T> RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // Each run returns a new empty list, so evaluating this block twice gives two separate
            // lists.
            return new List<T>();
        }

    }

    /// <summary>
    /// 列表）处理 取出列表中指定位置的元素
    /// </summary>
    /// <typeparam name="T">list</typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, BlockOrder = 100, Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, ShowdowBlocksXML =
    "<value name=\"position\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>", PreviousConnection = null, nextStatement = null)]
    [Serializable]
    public class ListGetAtPos<T> : InputValue<T>
    {
        /// <summary>
        /// List<T> input value
        /// </summary>
        [SerializeField, BlockField("TList", 1)]
        public InputValue<List<T>> TList;

        /// <summary>
        /// get execute value for list position input
        /// </summary>
        [SerializeField, BlockField("position", 2)]
        public InputValue<float> position;

        /// <summary>
        /// Run inputVar for get value.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override T RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // Both slots are checked before either runs, so a missing position stops the block
            // before TList is evaluated.
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }
            if (position == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定位置");
            }

            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }

            // The cast truncates, so position 2.9 becomes index 1, and 0 or a negative position is
            // clamped to the first element. Only the lower end is clamped: a position past the end
            // goes to the indexer unchanged, which throws ArgumentOutOfRangeException.
            int pos = (int)position.Run(ubb) - 1;
            if (pos < 0)
                pos = 0;
            return list[pos];
        }
    }

    /// <summary>
    /// 列表）处理 替换列表中指定位置的元素
    /// </summary>
    /// <typeparam name="T">list</typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, BlockOrder = 40, Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, PreviousConnection = "null", nextStatement = "null", ShowdowBlocksXML =
    "<value name=\"position\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    [Serializable]
    public class ListReplaceAtPos<T> : Command
    {
        /// <summary>
        /// List<T> input value
        /// </summary>
        [SerializeField, BlockField("TList", 1)]
        public InputValue<List<T>> TList;

        /// <summary>
        /// get execute value for list position input
        /// </summary>
        [SerializeField, BlockField("position", 2)]
        public InputValue<float> position;

        /// <summary>
        /// get execute value for list value input
        /// </summary>
        [SerializeField, BlockField("value", 3)]
        public InputValue<T> value;

        /// <summary>
        /// Run inputVar for change list value.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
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
                throw new UBlockExecuteErrorException(ubb, this, "未指定替换的元素");
            }

            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            // Unlike ListGetAtPos, both ends are clamped here: on a three-element list, position
            // 10 becomes index 2 and replaces the last element.
            int pos = (int)position.Run(ubb) - 1;

            if (pos < 0)
                pos = 0;
            else if (pos >= list.Count)
                pos = list.Count - 1;

            // The value is evaluated after the position. For a value type T the null test is
            // always false, so it only rejects null references.
            T v = value.Run(ubb);
            if (v == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "替换的元素为空");
            }
            else
            {
                // The element is replaced in place, so any other block holding this same list
                // object sees the change.
                list[pos] = v;
            }
            // Like every Command in this region, it returns false once the change is made.
            return false;
        }
    }

    /// <summary>
    /// 移除列表中的指定元素
    /// </summary>
    /// <typeparam name="T">list</typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, BlockOrder = 60, Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, PreviousConnection = "null", nextStatement = "null")]
    [Serializable]
    public class ListRemoveTarget<T> : Command
    {
        /// <summary>
        /// List<T> input value
        /// </summary>
        [SerializeField, BlockField("TList", 1)]
        public InputValue<List<T>> TList;

        /// <summary>
        /// get execute value for target element input
        /// </summary>
        [SerializeField, BlockField("target", 2)]
        public InputValue<T> target;

        /// <summary>
        /// Run inputVar for remove list element.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }

            if (target == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定目标元素");
            }

            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            // The target is evaluated only after the list has passed its null check.
            T t = target.Run(ubb);
            if (t == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "移除元素为空");
            }
            else
            {
                // List.Remove uses default equality and removes only the first match: [a,b,a]
                // becomes [b,a]. A target that is absent leaves the list unchanged and raises no
                // error.
                list.Remove(t);
            }
            return false;
        }
    }

    /// <summary>
    /// 列表）处理 列表中指定位置移除元素
    /// </summary>
    /// <typeparam name="T">list</typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, BlockOrder = 50, Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, PreviousConnection = "null", nextStatement = "null", ShowdowBlocksXML =
    "<value name=\"position\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    [Serializable]
    public class ListDelAtPos<T> : Command
    {
        /// <summary>
        /// List<T> input value
        /// </summary>
        [SerializeField, BlockField("TList", 1)]
        public InputValue<List<T>> TList;

        /// <summary>
        /// get execute value for list position input
        /// </summary>
        [SerializeField, BlockField("position", 2)]
        public InputValue<float> position;
        /// <summary>
        /// Run InputVar for remove
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }
            if (position == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定位置");
            }

            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            // Only negative indexes are clamped, to 0. A position past the end reaches RemoveAt
            // unchanged, which throws ArgumentOutOfRangeException. The elements after the removed
            // one shift down by one.
            int pos = (int)position.Run(ubb) - 1;

            if (pos < 0)
                pos = 0;
            list.RemoveAt(pos);
            return false;
        }
    }

    /// <summary>
    /// 反转列表中指定范围的元素
    /// </summary>
    /// <typeparam name="T">list</typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, BlockOrder = 70, Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, PreviousConnection = "null", nextStatement = "null", ShowdowBlocksXML =
    "<value name=\"start\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>" +
    "<value name =\"count\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    [Serializable]
    public class ListReverseCount<T> : Command
    {
        /// <summary>
        ///  List<T> input value
        /// </summary>
        [SerializeField, BlockField("TList", 1)]
        public InputValue<List<T>> TList;

        /// <summary>
        /// get execute value for first input.
        /// </summary>
        [SerializeField, BlockField("start", 2)]
        public InputValue<float> start;

        /// <summary>
        /// get execute value for second input.
        /// </summary>
        [SerializeField, BlockField("count", 3)]
        public InputValue<float> count;

        /// <summary>
        /// Run InputVar for reverse.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }
            if (start == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定起始位置");
            }
            if (count == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定数量");
            }

            List<T> list = TList.Run(ubb);
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }


            // A start below 1 or beyond Count+1 falls back to index 0; pos equal to Count is
            // allowed.
            int pos = (int)start.Run(ubb) - 1;
            if (pos < 0 || pos > list.Count)
                pos = 0;
            int num = (int)count.Run(ubb);
            // A negative count, or a count larger than the list, becomes 0, which reverses
            // nothing.
            if (num < 0 || num > list.Count)
                num = 0;

            // Reverses num elements starting at pos: [a,b,c,d,e] with start 2 and count 3 gives
            // pos 1 and num 3, and becomes [a,d,c,b,e]. The two clamps are separate, so pos + num
            // can still exceed Count (five elements, start 4, count 3), and List.Reverse then
            // throws ArgumentException.
            list.Reverse(pos, num);

            return false;
        }


    }

    /// <summary>
    /// 修改列表元素
    /// </summary>
    /// <typeparam name="T">list</typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, BlockOrder = 80, Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, PreviousConnection = "null", nextStatement = "null")]
    [Serializable]
    public class ListReverse<T> : Command
    {
        /// <summary>
        /// List<T> input value
        /// </summary>
        [SerializeField, BlockField("TList", 1)]
        public InputValue<List<T>> TList;

        /// <summary>
        /// Run InputVar for reverse.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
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
            // Reverses the whole list in place; an empty list is left as it is.
            list.Reverse();
            return false;
        }

    }

    /// <summary>
    /// 列表的空处理
    /// </summary>
    /// <typeparam name="T">list</typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, Disabled = true, BlockOrder = 160, Category = "", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, PreviousConnection = "null", nextStatement = "null")]
    [Serializable]
    public class ListTrimExcess<T> : Command
    {
        /// <summary>
        /// List<T> input value
        /// </summary>
        [SerializeField, BlockField("TList", 1)]
        public InputValue<List<T>> TList;

        /// <summary>
        /// Run InputVar for trim excess.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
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

            // TrimExcess only lowers the list's capacity; its elements and Count are unchanged.
            list.TrimExcess();

            return false;
        }
    }

    /// <summary>
    /// 转为数组
    /// </summary>
    /// <typeparam name="T">list</typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, BlockOrder = 150, Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, PreviousConnection = null, nextStatement = null)]
    [Serializable]
    public class ListToArray<T> : InputValue<T[]>
    {
        /// <summary>
        /// List<T> input value
        /// </summary>
        [SerializeField, BlockField("TList", 1)]
        public InputValue<List<T>> TList;

        /// <summary>
        /// Run inputVar for get the T array.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override T[] RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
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

            // ToArray copies the elements, so later changes to the list do not affect the returned
            // array.
            return list.ToArray();
        }

    }

    /// <summary>
    /// 转为字符串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, Disabled = true, BlockOrder = 170, Category = "", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, PreviousConnection = null, nextStatement = null)]
    [Serializable]
    public class ListToString<T> : InputValue<string>
    {
        /// <summary>
        /// List<T> input value
        /// </summary>
        [SerializeField, BlockField("TList", 1)]
        public InputValue<List<T>> TList;

        /// <summary>
        /// Run InputVar for get the string.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override string RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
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

            // List<T> does not override ToString, so this returns the type name from
            // object.ToString, not the elements.
            return list.ToString();
        }

    }

    /// <summary>
    /// 列表）处理 取出列表长度
    /// </summary>
    /// <typeparam name="T">list</typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, BlockOrder = 90, Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, PreviousConnection = null, nextStatement = null)]
    [Serializable]
    public class ListLength<T> : InputValue<float>
    {
        /// <summary>
        ///  List<T> input value
        /// </summary>
        [SerializeField, BlockField("TList", 1)]
        public InputValue<List<T>> TList;

        /// <summary>
        /// Run InputVar for get the length.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override float RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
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

            // Count is returned as float to match the numeric type of the other blocks.
            return list.Count;
        }
    }

    /// <summary>
    /// 查找元素在列表中的位置
    /// </summary>
    /// <typeparam name="T">list</typeparam>
    [Block(BlockAttribute.CrossFrameType.AllFrame, BlockOrder = 120, Category = "Collection/List", env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, AutoGenerated = true)]
    [Serializable]
    public class ListIndexOf<T> : InputValue<float>, IDynamicArguments
    {
        /// <summary>
        /// List<T> input value
        /// </summary>
        [SerializeField,]
        private UBlock TList;

        /// <summary>
        /// inputVar value
        /// </summary>
        [SerializeField,]
        private UBlock A;

        /// <summary>
        /// inputVar value
        /// </summary>
        [SerializeField,]
        private string timesFlag;

        /// <summary>
        /// InputVar value
        /// </summary>
        [SerializeField,]
        private UBlock cTimesInput;

        /// <summary>
        /// Run InputVar for get the index.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override float RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // Only TList and A are required up front; cTimesInput is checked later, and only by
            // the two custom modes.
            if (TList == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定列表");
            }
            if (A == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定添加元素");
            }

            // Because of the as cast, a result that is not a List<T> also becomes null and is
            // reported as "列表为空".
            List<T> list = TList.RunWithOutTypeCheck(ubb) as List<T>;
            if (list == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "列表为空");
            }
            // This is a direct cast, unlike the one above, so a value of a different type throws
            // InvalidCastException instead of a block error.
            T a = (T)A.RunWithOutTypeCheck(ubb);
            if (a == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "查找元素为空");
            }

            // Results are 1-based: in [x,y,x], firstTime finds x at 1 and lastTime finds it at 3.
            // IndexOf returns -1 when the item is absent, so the first two modes then give 0,
            // while the custom modes and an unknown flag give -1.
            switch (timesFlag)
            {
                case "firstTime":
                    return list.IndexOf(a) + 1;
                case "lastTime":
                    return list.LastIndexOf(a) + 1;
                case "customTimeSequence":
                    if (cTimesInput == null)
                    {
                        throw new UBlockExecuteErrorException(ubb, this, "未指定次数");
                    }
                    // The cast unboxes, so it works only if the slot returns a boxed float; a
                    // boxed int or double throws InvalidCastException.
                    float i = (float)cTimesInput.RunWithOutTypeCheck(ubb);
                    // timesFlag is passed on so that IndexCountPos chooses the direction of its
                    // scan.
                    return IndexCountPos(timesFlag, list, a, i);
                case "customTimeReverse":
                    if (cTimesInput == null)
                    {
                        throw new UBlockExecuteErrorException(ubb, this, "未指定次数");
                    }
                    float j = (float)cTimesInput.RunWithOutTypeCheck(ubb);
                    // Same call as above; the flag "customTimeReverse" makes IndexCountPos scan
                    // from the end.
                    return IndexCountPos(timesFlag, list, a, j);
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Does nothing; the reader argument is ignored.
        /// </summary>
        public void ConfigMutator(string reader)
        {

        }

        /// <summary>
        /// Set the value of a named argument.
        /// </summary>
        /// <param name="name">The name of the argument.</param>
        /// <param name="value">The value of the argument.</param>
        public void SetArgumentValue(string name, object value)
        {
            // Names must match exactly. An unrecognised name is silently ignored, and a value of
            // the wrong type throws InvalidCastException; GetArgumentType tells callers which type
            // each name expects.
            if (name == "TList")
            {
                TList = (UBlock)value;
            }
            else if (name == "A")
            {
                A = (UBlock)value;
            }
            else if (name == "timesFlag")
            {
                timesFlag = (string)value;
            }
            else if (name == "cTimesInput")
            {
                cTimesInput = (UBlock)value;
            }
        }

        /// <summary>
        /// Counts the matches for a, from the front or from the back, and returns the 1-based index
        /// of the times-th match. For example, with [x,y,x,x] and times 3, the forward scan hits
        /// indexes 0, 2 and 3 and returns 4, while the reverse scan hits 3, 2 and 0 and returns 1.
        /// </summary>
        private float IndexCountPos(string timesFlag, List<T> list, T a, float times)
        {
            float _index = 0f;
            if (timesFlag == "customTimeSequence")
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Calling a.Equals is safe here because a was checked for null earlier. The
                    // count is compared with times by exact float equality, so a fractional times
                    // such as 1.5, or 0, or a negative value, never matches.
                    if (a.Equals(list[i]))
                    {
                        _index = _index + 1;
                        if (times == _index)
                        {
                            return i + 1;
                        }

                    }
                }
            }
            else
            {
                // Any flag other than "customTimeSequence" scans from the end; in practice it is
                // called only with "customTimeReverse".
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (a.Equals(list[i]))
                    {
                        _index = _index + 1;
                        if (times == _index)
                        {
                            return i + 1;
                        }
                    }
                }
            }
            // Returned when the list holds fewer than times matches, including when it holds none.
            return -1;
        }

        public Type GetArgumentType(string name)
        {
            if (name == "timesFlag")
            {
                return typeof(string);
            }
            // Every name other than timesFlag, including an unknown one, is reported as a UBlock
            // slot.
            return typeof(UBlock);
        }
    }
    #endregion
}
