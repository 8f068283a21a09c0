/*
 * Conditional block that evaluates its boolean input once and, if it is true, runs the
 * TrueCommands list in order, one child at a time across calls. eh is the resume point: while a
 * child returns true, If returns true and re-runs that same child on the next call before it
 * advances. eh is cleared when the body finishes, when the level stops or when an exception is
 * thrown, so the next call starts by evaluating the condition again.
 */
using System;
using System.Collections.Generic;
using Ublockly;
using UnityEngine;


namespace DORRITOR
{



    #region 控制类指令
    /// <summary>
    /// 如果..
    /// </summary>
    [Block(
     ProjectConstants.BlockCFT.RunWhenEnter,
     BlockOrder = 5,
     Category = "Cal",
     env = BlockAttribute.ExecuteEnvironment.Runtime
 )]
    [Serializable]
    class If : Command
    {
        #region Params
        [SerializeField]
        [BlockField("CONDITION", 1)]
        public InputValue<bool> condition = null;

        [SerializeField]
        [BlockField("STATEMENT_TRUE", 2)]
        public List<Command> TrueCommands = null;


        /// <summary>
        /// Non-null only while the body is part-way through; null means the next call evaluates the
        /// condition afresh.
        /// </summary>
        [NonSerialized]
        private Ublockly.Util.EnumeratorHolder<Command> eh;
        #endregion

        #region Methods
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            try
            {
                var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
                if(!ls.Started)
                {
                    eh = null;
                    return false;
                }

                if(eh == null)
                {
                    // A null input counts as false, and either a false condition or a null list
                    // ends the block at once with false.
                    bool ifCondition = (condition == null) ? false : condition.Run(ubb);
                    if(!ifCondition || TrueCommands == null)
                        return false;
                    eh = new Ublockly.Util.EnumeratorHolder<Command>(TrueCommands.GetEnumerator());
                }
                else
                {
                    Command curCommand = eh.enumerator.Current;
                    if(curCommand.Run(ubb))
                        return true;
                }

                // Example: with children A and B, where B returns true, this call runs A, then B,
                // and returns true; the next call re-runs B through the else branch above.
                while(eh.enumerator.MoveNext())
                {
                    Command curCommand = eh.enumerator.Current;

                    //不是继续run而是返回true直接进入下一个command  这样的话状态保持不变
                    if(curCommand.Run(ubb))
                        return true;
                }

                eh = null;
                return false;
            }
            catch(Exception)
            {
                // eh is cleared before rethrowing, so a later call starts from the condition
                // instead of resuming the broken enumerator.
                eh = null;
                throw;
            }

        }
        #endregion
    }
    #endregion
}
