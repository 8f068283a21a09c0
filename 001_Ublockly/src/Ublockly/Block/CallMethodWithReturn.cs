/*
 * Evaluates a target object, then runs the CALL_CHAIN block's chain on it and returns the last
 * member's result.
 */
using SimpleJSON;
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 在目标对象上执行CallChain并返回结果的方块
    /// </summary>
    [Serializable]
	[Block(BlockAttribute.CrossFrameType.No,PreviousConnection = null,nextStatement = null, Category = "System",InputInline = false, Extensions = new string[] { "Ublockly.SystemCall.UPDATE_CALL_WITHOUT_RETURN_EXTENSION" })]
    public class CallMethodWithReturn : InputValue<object>
    {
        [SerializeField, BlockField("TARGET_OBJECT", 1)]
        public InputValue<object> Target;

        [SerializeField, BlockField("CALL_CHAIN", 2)]
        public InputValue<CallChain> chain;

        public override object RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // Missing inputs throw. The target message carries the block id and the GameObject,
            // logic and state names to locate the block.
            if (Target == null)
                throw new Exception("TARGET_OBJECT is null. " + id + " on GameObject:" + go.name +" logic:" + ubb.logic.logicName + " state:" + ubb.GetStateName());
            if (chain == null)
                throw new Exception("CALL_CHAIN is null");
            var obj = Target.Run(ubb);
            // The chain input is evaluated only for a non-null target; a null target logs a
            // warning and yields null.
            if (obj != null)
                return chain.Run(ubb).Invoke(obj);
            Debug.LogWarning("TARGET_OBJECT takes null value. " + id + " on GameObject:" + go.name + " logic:" + ubb.logic.logicName + " state:" + ubb.GetStateName());
            return null;
        }
    }
}
