/*
 * Turns a textual member name into a MemberInfo and prepends it to the chain built by the nested
 * CALL_CHAIN block, so a stack of these blocks yields one CallChain. The member is resolved on the
 * first run of each instance and cached in fields that are not serialized.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 描绘CallChain数据结构的方块
    /// </summary>
    [Serializable]
	[Block(BlockAttribute.CrossFrameType.No, Category = "System", PreviousConnection = null,nextStatement = null, InputInline = false, Extensions = new string[] { "Ublockly.SystemCall.UPDATE_CALL_CHAIN_EXTENSION" })]
    public class CallChainBlock : InputValue<CallChain>
    {
        [SerializeField, BlockField("METHOD_FULLNAME", 1, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string MethodFullname;

        [SerializeField, BlockField("CALL_CHAIN", 2)]
        public InputValue<CallChain> chain;


        [NonSerialized]
        private bool inited = false;

        [NonSerialized]
        MemberInfo MemberInfo;

        public override CallChain RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            CheckMethodInfo();

            CallChain callChain;
            // With block A holding B and B holding nothing, B builds [B], then A prepends itself
            // to give [A, B]; Invoke applies A's member to the target and B's member to A's
            // result.
            if (chain == null)
                callChain = new CallChain();
            else
                callChain = chain.Run(ubb);
            var call = new CallChain.Call();
            call.memberInfo = MemberInfo;
            // Calls built here always carry an empty argument array.
            call.arguments = new object[] { };
            callChain.Add(call);
            return callChain;
        }


        /// <summary>
        /// 检查MethodInfo。根据MethodFullname的到对应的MethodInfo
        /// </summary>
        void CheckMethodInfo()
        {
            if (inited) return;
            // The flag is raised before parsing, so resolution is attempted only once per instance
            // even if it throws.
            inited = true;
            if (MethodFullname == null)
                throw new Exception("MethodFullname is null." + id);

            var firstTag = MethodFullname.IndexOf("("); //紧邻MethodFullname后面有一个（，
            // Without a parenthesis the name is a field: 'Ns.Type.count' splits at the last dot
            // into type 'Ns.Type' and field 'count'.
            if (firstTag < 0) //如果不存在代表要获取字段
            {
                int lastNameFlag = MethodFullname.LastIndexOf(".");
                string typeName = MethodFullname.Substring(0, lastNameFlag);
                string methodName = MethodFullname.Substring(lastNameFlag + 1);
                Type type = TypeUtil.FindTypeByFullname(typeName, true);
                MemberInfo = type.GetField(methodName);
            }
            else
            {
                // The dot search starts at the parenthesis, so dots inside parameter types are
                // ignored: 'Ns.Type.Move(System.Int32)' gives type 'Ns.Type', method 'Move' and
                // parameter text '(System.Int32)'.
                int lastNameFlag = MethodFullname.LastIndexOf(".", firstTag);
                string typeName = MethodFullname.Substring(0, lastNameFlag);
                string methodName = MethodFullname.Substring(lastNameFlag + 1, firstTag - lastNameFlag - 1);
                Type[] paramTypes = ParseParams(MethodFullname.Substring(firstTag));
                Type type = TypeUtil.FindTypeByFullname(typeName, true);
                MemberInfo = type.GetMethod(methodName, paramTypes);
            }
        }

        /// <summary>
        /// 解析字符串为类型列表
        /// </summary>
        /// <param name="Params">string like (int,string)</param>
        /// <returns></returns>
        private Type[] ParseParams(string Params)
        {
            // The input includes the parentheses, so two characters or fewer means no parameters.
            // Otherwise the parentheses are stripped and the rest is split on commas, with each
            // name trimmed and resolved to a Type.
            if (Params.Length <= 2) //类似 ()
                return new Type[] { };

            Params = Params.Substring(1, Params.Length - 2);

            var typeStrs = Params.Split(',');

            Type[] types = new Type[typeStrs.Length];
            for (int i=0;i< typeStrs.Length;i++)
            {
                var typeName = typeStrs[i].Trim();  ////有可能存在空格
                Type type = TypeUtil.FindTypeByFullname(typeName, true);
                types[i] = type;
            }
            return types;
        }

        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            // Always offers a single empty option, whatever the field.
            Dictionary<string, string> options = new Dictionary<string, string>
            {
                { "", "" }
            };

            return options;
        }
    }
}
