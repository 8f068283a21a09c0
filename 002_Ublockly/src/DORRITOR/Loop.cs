/*
 * Block that runs its Commands list over and over, one child at a time across calls, and returns
 * true on every normal call while the level runs. eh stores where it stopped: a child that returns
 * true makes Loop return true, and the next call re-runs that child before moving on. After the
 * last child, eh is cleared and true is returned, so the following call starts the list from the
 * top.
 */
using System;
using System.Collections.Generic;
using Ublockly;
using UnityEngine;


namespace DORRITOR
{
    /// <summary>
    /// 重复
    /// </summary>

    [Block(
    ProjectConstants.BlockCFT.WaitForCall,
    BlockOrder = 4,
    PreviousConnection = "null",
    nextStatement = "null",
    Category = "Cal",
    env = BlockAttribute.ExecuteEnvironment.Runtime
)]
    [Serializable]
    public class Loop : Command
    {
        #region Params
        [SerializeField]
        [BlockField("STATEMENT", 1)]
        public List<Command> Commands = null;


        /// <summary>
        /// Null means the next call begins a new pass over Commands.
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
                    // On level stop, the current child gets one more Run call so it can see the
                    // stop and reset its own state, before eh is cleared.
                    var curCommand = eh.enumerator.Current;
                    curCommand.Run(ubb);     //很坑，有强制退出者影响到这里
                    eh = null;
                    return false;
                }
                while(true)
                {

                    if(eh == null)
                    {
                        eh = new Ublockly.Util.EnumeratorHolder<Command>(Commands.GetEnumerator());
                    }
                    else
                    {
                        var curCommand = eh.enumerator.Current;
                        if(curCommand.Run(ubb))
                        {
                            return true;
                        }

                    }

                    while(eh.enumerator.MoveNext())
                    {
                        Command curCommand = eh.enumerator.Current;
                        if(curCommand.Run(ubb))
                        {
                            return true;
                        }

                    }
                    eh = null;
                    return true;
                }
            }
            catch(Exception)
            {
                // Any exception, including one thrown by a child, clears eh and ends the loop with
                // false instead of rethrowing.
                eh = null;
                return false;
            }
        }
        #endregion
    }
}
