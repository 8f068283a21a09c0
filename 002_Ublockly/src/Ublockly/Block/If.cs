/*
 * Runs either the true list or the false list of commands depending on a boolean condition, and
 * can pause inside the chosen list and resume on a later call. The holder field remembers the
 * position, so the condition is evaluated only when no list is in progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Ublockly.Block
{
    /// <summary>
    /// 条件判断语句
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Control, env = BlockAttribute.ExecuteEnvironment.Both,
    BlockOrder = 5,
    Category = "Cal")]
    internal class If : Command
    {
        [SerializeField]
        [BlockField("CONDITION", 1)]
        public InputValue<bool> condition;

        [SerializeField]
        [BlockField("STATEMENT_TRUE", 2)]
        public List<Command> TrueCommands;

        [SerializeField]
        [BlockField("STATEMENT_FALSE", 3)]
        public List<Command> FalseCommands;

        [NonSerialized]
        private Util.EnumeratorHolder<Command> eh;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            try
            {
                if (eh == null)
                {
                    // An empty condition slot counts as false and selects the false branch; a
                    // missing branch list ends the block at once.
                    bool cond = condition == null ? false : condition.Run(ubb);
                    List<Command> cmds = cond ? TrueCommands : FalseCommands;
                    if (cmds == null)
                    {
                        return false;
                    }
                    eh = new Util.EnumeratorHolder<Command>(cmds.GetEnumerator());
                }
                else
                {

                    // On resume, the command that asked to pause runs again before the list
                    // advances.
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
                eh = null;
                return false;
            }
            catch (Exception)
            {
                // Clearing the saved position on error makes the next run evaluate the condition
                // afresh.
                eh = null;
                throw;
            }
        }
    }
}
