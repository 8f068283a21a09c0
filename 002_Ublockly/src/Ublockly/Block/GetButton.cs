/*
 * Value block that reads a virtual button's state from the standard-assets
 * CrossPlatformInputManager. It looks the button up by the name that its string slot yields.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Ublockly.Block
{
    /// <summary>
    /// 获取虚拟按钮的状态 输入块
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.scene, Category = "VirtualInput", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.InScene)]
    public class GetButton : Ublockly.InputValue<bool>
    {
        /// <summary>
        /// Slot that yields the button name; it may be left empty.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("A", 1)]
        public InputValue<String> A;

        public GetButton() : base()
        {

        }

        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            // An empty slot and a null result both become an empty name, so GetButton is never
            // passed null.
            var name = A == null ? String.Empty : A.Run(ubb);
            name = name == null ? String.Empty : name;
            return CrossPlatformInputManager.GetButton(name);
        }
    }
}
