/*
 * Builds the block that reads a logic variable named after the Variable_ prefix. It closes
 * InputVariable over the variable's declared type and passes the name to its constructor.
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
    /// 变量获取Block构建器
    /// </summary>
    [DynamicBlocksBuilder(prefix = "Variable_")]
    class InputVariableBuilder : AbstractDynamicBlockBuilder
    {
        public override void MakeBlock(out Identified block, out Type type, XmlReader xmlReader, string blockType, BlockLogicBuilder builder, Type FieldType)
        {

            //获取自定义扩展Block
            string varName = blockType.Substring("Variable_".Length);

            string varType = builder.logic.GetVariableTypeByName(varName);

            // The two checks raise separate errors: one for a name the logic does not declare, and
            // one for a declared type that TypeManager does not know.
            if(varType == null)
            {
                throw new System.Exception("Can't find block variable name " + varName);
            }
            Type genericType = typeof(InputVariable<>);
            ScriptableTypeInfo typeInfo = TypeManager.GetInstance().FindTypeByFullName(varType);
            if (typeInfo == null)
            {
                throw new Exception("Can't find block variable type " + varType);
            }
            // For example, Variable_hp declared as System.Int32 gives InputVariable<int>.
            type = genericType.MakeGenericType(typeInfo.type);
            block = (Identified)Activator.CreateInstance(type, varName);
        }
    }
}
