/*
 * Call frame for one running function: the calling block, the function, the evaluated arguments,
 * local variables, the return value with a returned flag, and a stack of loops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly
{
    public class UFunctionStack
    {
        public UBlock block;
        public UFunction functon;
        public Dictionary<string, object> arguments;
        public Dictionary<string,object> LocalVariables = new Dictionary<string,object>();
        public object returnValue;
        public bool returned = false;
        public LinkedList<Ublockly.LoopStack> LoopStack = new LinkedList<LoopStack>();


        /// <summary>
        /// A missing or null local gives default(T). A value whose type is assignable to T is cast;
        /// anything else throws InvalidCastException. Example: with local n = 5,
        /// GetLocalVar&lt;int&gt; and GetLocalVar&lt;object&gt; return 5, while
        /// GetLocalVar&lt;string&gt; throws.
        /// </summary>
        internal T GetLocalVar<T>(string varName)
        {
            if (!LocalVariables.TryGetValue(varName, out object value))
            {
                return default(T);
            }
            if (value == null)
            {
                return default(T);
            }
            if (typeof(T).IsAssignableFrom(value.GetType()))
            {
                return (T)value;
            }
            throw new InvalidCastException("Can't cast " + value.GetType() + " to " + typeof(T));
        }

        /// <summary>
        /// Adds or overwrites the value with no type check.
        /// </summary>
        internal void SetLocalVar(string varName, object val)
        {
            LocalVariables[varName] = val;
        }
    }
}
