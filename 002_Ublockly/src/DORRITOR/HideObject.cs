/*
 * Play-time block that hides the object it runs on by disabling its Renderers and those of all its
 * children, except Renderers whose GameObject is tagged "Finish". It does nothing until the
 * LevelManager status reports Started, and it returns false on every call, so it finishes within a
 * single call.
 */
using System;
using Ublockly;
using UnityEngine;
using DG.Tweening;

namespace DORRITOR
{
    #region  事件类指令


    /// <summary>
    /// 物体不可见
    /// </summary>
    [Block(
        ProjectConstants.BlockCFT.RunWhenPlay,
        BackGroundColor = 180,
        InputInline = false,
        Category = "Events",
        PreviousConnection = "null",
        nextStatement = "null",
        env = BlockAttribute.ExecuteEnvironment.Runtime
    )]
    [Serializable]
    public class HideObject : Command
    {
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            if(!ls.Started)
            {
                return false;
            }
            // GetComponentsInChildren also returns go's own Renderer, so the root object is hidden
            // too.
            var allRenders = go.GetComponentsInChildren<Renderer>();
            for(int i = 0; i < allRenders.Length; i++)
            {
                if(allRenders[i].gameObject.tag != "Finish")
                {
                    allRenders[i].enabled = false;
                }
            }
            return false;
        }
    }




    #endregion
}
