/*
 * Reads a named argument of the innermost running function from the behaviour's function stack and
 * returns it as T.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = null, PreviousConnection = null,nextStatement = null, env = BlockAttribute.ExecuteEnvironment.CLIENT)]
    [System.Serializable]
    public class UFuncArgument<T> : InputValue<T> 
    {
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        private string argName;
        public UFuncArgument(string _argName)
        {
            argName = _argName;
        }

        public override T RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            var stackItem = ubb.functionStack.Last;
            if (stackItem == null)
                throw new Exception("栈顶为空");
            var func = stackItem.Value.functon;
            // The index only confirms that the name is declared in the function's argNames; the
            // value comes from the arguments dictionary by name.
            int argIndex = func.argNames.IndexOf(argName);
            if (argIndex < 0)
                throw new UBlockExecuteWarningException(ubb, this, "找不到参数 " + argName);
            object value;
            // An argument that is declared but not supplied, or that is null, yields default(T).
            if (stackItem.Value.arguments.TryGetValue(argName, out value))
            {
                if (value == null)
                    return default(T);
                // No conversion is attempted: with T as float, a stored 2f returns 2f, but an int
                // 2 raises an error exception.
                if(typeof(T).IsInstanceOfType(value))
                    return (T)value;
                else
                    throw new UBlockExecuteErrorException(ubb, this, "参数[" + argName + "]类型是" + value.GetType() + " 无法转换为" + typeof(T) +" ~ " + value.ToString());
            }
            else
                return default(T);
        }
    }
}
