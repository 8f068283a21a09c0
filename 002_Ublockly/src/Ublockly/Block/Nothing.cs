/*
 * Command block that does nothing when run. It has no input slots and always returns false.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;

namespace Ublockly.Block
{   /// <summary>
    /// 不做任何事 运行环境的块
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.scene, Category = "", env =BlockAttribute.ExecuteEnvironment.InScene)]
    class Nothing : Ublockly.Command
    {
        public Nothing()
        {

        }

        /// <summary>
        /// No side effects, whatever o and ubb are.
        /// </summary>
        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            return false;
        }
    }
}
