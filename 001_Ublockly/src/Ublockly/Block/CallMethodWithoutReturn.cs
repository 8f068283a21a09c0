/*
 * Runs a CALL_CHAIN on an evaluated target only for its side effects, discarding the chain's
 * result.
 */
using SimpleJSON;
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 在目标对象上执行CallChain且不返回结果的方块
    /// </summary>
    [Serializable]
	[Block(BlockAttribute.CrossFrameType.No, Category = "System",InputInline = false, Extensions = new string[] { "Ublockly.SystemCall.UPDATE_CALL_WITHOUT_RETURN_EXTENSION" })]
    public class CallMethodWithoutReturn : Command 
    {

        [SerializeField, BlockField("TARGET_OBJECT", 1)]
        public InputValue<object> Target;

        [SerializeField, BlockField("CALL_CHAIN", 2)]
        public InputValue<CallChain> chain;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // Unlike CallMethodWithReturn, missing inputs are skipped silently instead of
            // throwing.
            if (Target == null || chain == null)
                return false; //do nothing
            var obj = Target.Run(ubb);
            // A null target skips the chain without a warning.
            if (obj != null)
                chain.Run(ubb).Invoke(obj);
            return false;
        }
    }
}
