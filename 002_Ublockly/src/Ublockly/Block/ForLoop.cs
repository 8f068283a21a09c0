/*
 * Repeats a list of commands while a counter steps from FROM up to TO inclusive, and can pause in
 * the middle of the body and resume on a later call. The bounds are read once when a fresh loop
 * starts, and the counter and the position inside the body are kept in non-serialized fields
 * between calls. A command returning true makes the loop return true at once, and the next call
 * runs that same command again before moving on. An exception clears the saved position so the
 * next run starts over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Control, env = BlockAttribute.ExecuteEnvironment.Both,
        BlockOrder = 4,
        Category = "Cal",
        ShowdowBlocksXML = @"<value name=""FROM""><shadow type = ""Ublockly.Block.InputNumber""><field name = ""VALUE"">1</field></shadow></value><value name = ""TO""><shadow type = ""Ublockly.Block.InputNumber""><field name = ""VALUE"">10</field></shadow></value><value name = ""STEP""><shadow type = ""Ublockly.Block.InputNumber""><field name = ""VALUE"">1</field></shadow></value>")]
    public class ForLoop : Command
    {
        /// <summary>
        /// 迭代的开始值
        /// </summary>
        [SerializeField]
        [BlockField("FROM", 1)]
        public InputValue<float> From;
        /// <summary>
        /// 迭代的结束值
        /// </summary>
        [SerializeField]
        [BlockField("TO", 2)]
        public InputValue<float> To;
        /// <summary>
        /// 迭代间隔值
        /// </summary>
        [SerializeField]
        [BlockField("STEP", 3)]
        public InputValue<float> Step;

        /// <summary>
        /// 语句
        /// </summary>
        [SerializeField]
        [BlockField("STATEMENT", 4)]
        public List<Command> Commands;

        /// <summary>
        /// Set while a pass is under way or paused, so that re-entry skips reading the bounds
        /// again.
        /// </summary>
        [NonSerialized]
        private bool inloop;
        [NonSerialized]
        private int from;
        [NonSerialized]
        private int to;
        [NonSerialized]
        private int step;

        [NonSerialized]
        public int i = 0;

        /// <summary>
        /// Holds the body's enumerator between calls; null means no pass is in progress.
        /// </summary>
        [NonSerialized]
        private Util.EnumeratorHolder<Command> eh;
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (!inloop)
            {
                // The inputs are truncated to int. FROM 1, TO 10, STEP 1 runs ten passes with i
                // going from 1 to 10, and STEP 2.5 becomes 2. Missing slots give 0, 0 and 1.
                from = (int)(From == null ? 0 : From.Run(ubb));
                to = (int)(To == null ? 0 : To.Run(ubb));
                step = (int)(Step == null ? 1 : Step.Run(ubb));
                i = from;
            }

            try
            {
                while (true)
                {
                    if (eh == null)
                    {
                        // The upper bound is inclusive, and the loop only counts upward, so FROM
                        // above TO runs the body zero times, as does a step below one.
                        if (i > to || step <= 0)
                        {
                            inloop = false;
                            return false;
                        }
                        else
                        {
                            inloop = true;
                            eh = new Util.EnumeratorHolder<Command>(Commands.GetEnumerator());
                        }
                    }
                    else
                    {
                        // When a paused pass resumes, the command that returned true last time
                        // runs again before the rest.
                        Command cmd = eh.enumerator.Current;
                        if (cmd.Run(ubb))
                        {
                            return true;
                        }
                    }
                    while (eh.enumerator.MoveNext())
                    {
                        Command cmd = eh.enumerator.Current;
                        if (cmd.Run(ubb))
                        {
                            return true;
                        }
                    }
                    // The body has finished, so the enumerator is dropped and the counter
                    // advances; the next turn of the outer while checks the bound again.
                    eh = null;
                    i += step;
                }
            }
            catch (Exception)
            {
                eh = null;
                inloop = false;
                throw;
            }
        }
    }
}
