/*
 * Marks the innermost loop of the current function frame with the "Return" interrupt condition and
 * always returns false. The flag is written on the loop entry, not on the function entry.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 返回 运行环境的块
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.scene, Disabled = true, Category = "", env = BlockAttribute.ExecuteEnvironment.InScene, BlockOrder = 3)]
    public class Return : Ublockly.Command
    {
        public Return()
        {

        }
        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            // Both stacks must hold at least one entry, and only the last entry of each is marked.
            ubb.functionStack.Last.Value.LoopStack.Last.Value.InterruptCondition = "Return";
            return false;
        }
    }
}
