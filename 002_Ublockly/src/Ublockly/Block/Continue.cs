/*
 * Marks the innermost loop of the current function frame with the "Continue" interrupt condition
 * and always returns false. Any reaction to that flag happens in the code that reads
 * InterruptCondition.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;

namespace Ublockly.Block
{ 
    /// <summary>
    /// 继续循环指令 运行环境的块 1
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.scene, Disabled = true, Category = "", env = BlockAttribute.ExecuteEnvironment.InScene, BlockOrder = 3)]
    public class Continue : Ublockly.Command
    {
        public Continue()
        {

        }
        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            // Both stacks must hold at least one entry, and only the last entry of each is marked.
            ubb.functionStack.Last.Value.LoopStack.Last.Value.InterruptCondition = "Continue";
            return false;
        }
    }
}
