/*
 * Value block that reads a virtual axis from the standard-assets CrossPlatformInputManager. It
 * looks the axis up by the name that its string slot yields and returns that axis value as a
 * float.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Ublockly.Block
{
    /// <summary>
    /// 获取虚拟按钮或轴的状态 输入块
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.scene, Category = "VirtualInput", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.InScene)]
    public class GetAxis : Ublockly.InputValue<float>
    {
        /// <summary>
        /// Slot that yields the axis name; it may be left empty.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("A", 1)]
        public InputValue<string> A;
        public GetAxis() : base()
        {

        }
        public override float RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            // An empty slot and a null result both become an empty name, so GetAxis is never
            // passed null.
            var name = A == null ? String.Empty : A.Run(ubb);
            name = name == null ? String.Empty : name;
            var val = CrossPlatformInputManager.GetAxis(name);
            return val;
        }
    }
}
