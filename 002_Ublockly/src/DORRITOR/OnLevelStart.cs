/*
 * Entry block that fires on the rising edge of the LevelManager's Started flag, using its own
 * Started field to mirror the last value it saw, and returns false when there is no LevelManager
 * status.
 */
using Ublockly;
using UnityEngine;
using System;
using DG.Tweening;

namespace DORRITOR
{
    #region  事件类指令

    /// <summary>
    /// Block线程挂载器，关卡开始执行
    /// </summary>
    [Block(
        ProjectConstants.BlockCFT.RunWhenPlay,
        InputInline = false,
        Category = "Events",
        PreviousConnection = null,
        nextStatement = "null",
        env = BlockAttribute.ExecuteEnvironment.Runtime,
        Entry = true
    )]
    [Serializable]
    public class OnLevelStart : Command
    {
        [NonSerialized]
        bool Started = false;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            if(ls != null)
            {
                var WasStarted = Started;
                if(WasStarted != ls.Started)
                    SetStarted(ls.Started);
                // Example: calls that see false, true, true, false, true return false, true,
                // false, false, true, so each new start fires exactly once.
                return Started && !WasStarted;
            }
            else
            {
                return false;
            }

        }

        void SetStarted(bool s) { Started = s; }
    }



    #endregion


}
