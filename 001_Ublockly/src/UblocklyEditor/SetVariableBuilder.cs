/*
 * Builds the block that assigns a logic variable named after the SetVariable_ prefix. It closes
 * SetVariable over the variable's declared type and passes the name to its constructor.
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
    /// 变量设置'Block构建器
    /// </summary>
   [DynamicBlocksBuilder(prefix = "SetVariable_")]
    class SetVariableBuilder : AbstractDynamicBlockBuilder
    {
        public override void MakeBlock(out Identified block, out Type type, XmlReader xmlReader, string blockType, BlockLogicBuilder builder, Type FieldType)
        {

            //获取自定义扩展Block
            string varName = blockType.Substring("SetVariable_".Length);

            string varType = builder.logic.GetVariableTypeByName(varName);

            // Unlike the reading builders, this check rejects an empty type name as well as null.
            if(string.IsNullOrEmpty(varType))
            {
                throw new System.Exception("Can't find block variable name " + varName);
            }

            Type genericType = typeof(SetVariable<>);
            ScriptableTypeInfo typeInfo = TypeManager.GetInstance().FindTypeByFullName(varType);
            if (typeInfo == null)
            {
                throw new Exception("Can't find block variable type " + varType);
            }
            // For example, SetVariable_score declared as System.Int32 gives SetVariable<int>.
            type = genericType.MakeGenericType(typeInfo.type);
            block = (Identified)Activator.CreateInstance(type, varName);
        }
    }
}
