/*
 * Holds an ordered list of reflected member accesses and runs them as a pipeline: each call's
 * result becomes the target of the next, starting from the object passed to Invoke. CallChainBlock
 * fills the list, and CallMethodWithReturn and CallMethodWithoutReturn run it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Ublockly.Block
{
    /// <summary>
    /// 表示一系列函数调用
    /// </summary>
    public class CallChain
    {
        public class Call
        {
            public MemberInfo memberInfo;
            public object[] arguments;
        }

        List<Call> callList = new List<Call>();
        /// <summary>
        /// 执行所有函数调用并返回结果
        /// </summary>
        /// <param name="ret">首次调用的参数</param>
        /// <returns></returns>
        internal object Invoke(object ret)
        {
            foreach (var call in callList)
            {
                ret = CallMember(ret, call.memberInfo, call.arguments);
                // Results that Util.IsNumericType accepts are widened to float, e.g. an int 3
                // becomes 3f before the next call sees it.
                if (ret != null && Util.IsNumericType(ret.GetType()))
                {
                    ret = Convert.ToSingle(ret);
                }
            }
            return ret;
        }

        private object CallMember(object obj, MemberInfo memberInfo, object[] arguments)
        {
            switch (memberInfo.MemberType)
            {
                case MemberTypes.Method: return ((MethodInfo)memberInfo).Invoke(obj, arguments);
                case MemberTypes.Field: return ((FieldInfo)memberInfo).GetValue(obj);
                default: throw new Exception("Can't call memberType:" + memberInfo.MemberType);
            }
        }

        internal void Add(Call call)
        {
            // Inserting at the front means the block nearest the caller has its member invoked
            // first.
            callList.Insert(0, call); //插到第一次调用
        }
    }
}
