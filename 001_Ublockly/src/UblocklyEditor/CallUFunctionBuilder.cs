/*
 * Builds the block that calls a function named by the part of blockType after Function_. The
 * function is looked up in the builder's logic, first by SN and then in its bound libraries. When
 * there is no logic, it is looked up in the builder's library instead. The return type then
 * chooses between a plain call block and a generic one closed over the resolved return type.
 */
using System;
using System.Xml;
using Ublockly;
using Ublockly.Block;
using UnityEngine;
using UnityEngine.UI;

namespace UblocklyEditor
{
    /// <summary>
    /// 函数调用Block构建器
    /// </summary>
    [DynamicBlocksBuilder(prefix = "Function_")]
    class CallUFunctionBuilder : AbstractDynamicBlockBuilder
    {
        public override void MakeBlock(out Identified block, out Type type, XmlReader xmlReader, string blockType, BlockLogicBuilder builder, Type FieldType)
        {
            //获取函数名
            string functionName = blockType.Substring("Function_".Length);

            //查找函数定义
            UFunction func = null;
            if (builder.logic != null)
            {
                func = builder.logic.GetFunctionBySN(functionName);
                if (func == null)
                {
                    func = builder.logic.GetFunctionInBindLibs(functionName);
                }
                

            }
            else if (builder.library != null)
            {
                func = builder.library.GetFunctionBySN(functionName); ;
            }

            // Also reached when neither logic nor library is set on the builder.
            if (func == null)
            {
                throw new System.Exception("找不到指定的函数");
            }
            //有返回值?
            if (func.ReturnTypeFullName == "")
            {
                // An empty return type name selects the call block without a return value, which
                // is constructed with the function's SN.
                type = typeof(CallUFunctionWithoutReturn);
                block = (CallUFunctionWithoutReturn)Activator.CreateInstance(type, func.GetSN());
            }
            else
            {
                Type genericType = typeof(CallUFunctionWithReturn<>);

                ScriptableTypeInfo typeInfo = TypeManager.GetInstance().FindTypeByFullName(func.ReturnTypeFullName);
                if(typeInfo == null)
                {
                    throw new Exception("Can't find block variable type " + func.ReturnTypeFullName);
                }
                // For example, a return type that resolves to System.Single gives
                // CallUFunctionWithReturn<float>, constructed with the function's SN.
                type = genericType.MakeGenericType(typeInfo.type);
                block = (Identified)Activator.CreateInstance(type, func.GetSN());
            }
        }
    }
}
