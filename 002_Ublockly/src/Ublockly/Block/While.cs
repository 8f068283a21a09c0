/*
 * Loop block that can pause and resume across calls. eh stores the position inside TrueCommands
 * between runs. A command returning true makes the loop return true with eh kept, so the next call
 * resumes at that same command. Once all commands finish, eh is cleared and the loop returns true.
 * The next call then re-checks the condition, which ends the loop with false once it fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: default(BlockAttribute.CrossFrameType), BlockOrder= 5, Category="Cal"
    ,env=BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    class While : Command
    {
        [SerializeField]
        [BlockFieldAttribute("CONDITION", 1)]
        public InputValue<bool> condition;
        [SerializeField]
        [BlockFieldAttribute("STATEMENT_TRUE", 2)]
        public List<Command> TrueCommands;

        /// <summary>
        /// eh is null when no pass is in progress. Being non-serialized, it is runtime state only.
        /// </summary>
        [NonSerialized]
        Util.EnumeratorHolder<Command> eh;

        private class EH
        {
            public List<Command>.Enumerator enumerator;
            public EH(List<Command>.Enumerator enumerator)
            {
                this.enumerator = enumerator;
            }
        }

        public While()
        {
        }

        // 将积木的功能封装为run，首先执行条件语句，如果为true，执行statement下的语句
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            try
            {
                while (true)
                {
                    DORRITOR.Runtime.LevelManager lm = ubb.GetStatus<DORRITOR.Runtime.LevelManager>("LevelManager");
                    if (!lm.Started)
                    {
                        Command cm = eh.enumerator.Current;
                        cm.Run(ubb);
                        eh = null;
                        return false;
                    }
                    // This is the start of a pass: the condition is evaluated only here, never
                    // while resuming. A missing condition or command list ends the loop.
                    if (eh == null)
                    {
                        bool con = condition == null ? false : condition.Run(ubb);
                        if (con && TrueCommands != null)
                            eh = new Util.EnumeratorHolder<Command>(TrueCommands.GetEnumerator());
                        else
                            return false;
                    }
                    else
                    {
                        // When resuming, the command that paused last time is run again before the
                        // enumerator advances.
                        Command cm = eh.enumerator.Current;
                        if (cm.Run(ubb))
                            return true;
                    }
                    //当执行的功能为true时更改核验条件并停止执行功能
                    //否则继续执行
                    while (eh.enumerator.MoveNext())
                    {
                        Command cm = eh.enumerator.Current;
                        if (cm.Run(ubb))
                            return true;
                    }
                    // Returning true after a completed pass, instead of looping in place, hands
                    // control back before the condition is checked again.
                    eh = null;
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any exception from a condition or command drops the saved position and ends the
                // loop with false.
                eh = null;
                return false;
            }
        }
    }
}
