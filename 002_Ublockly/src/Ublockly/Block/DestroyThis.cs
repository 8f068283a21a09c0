/*
 * Destroys the GameObject the block is running on, passed in as o, rather than an object taken
 * from an input slot. It always returns false.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;

namespace Ublockly.Block
{

    /// <summary>
    /// 销毁自身指令 运行环境的块 1
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.scene, Category = "", env = BlockAttribute.ExecuteEnvironment.InScene, BackGroundColor = 0, BlockOrder = 3)]
    public class DestroyThis : Ublockly.Command
    {
        public DestroyThis() : base()
        {

        }
        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // Unity's Destroy defers removal to the end of the current frame, so o is still
            // present for anything else that runs later in this frame.
            MonoBehaviour.Destroy(o);
            return false;
        }
    }
}
