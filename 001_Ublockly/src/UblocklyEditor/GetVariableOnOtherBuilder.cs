/*
 * Builds a GetVariableOnOther block for the variable named after the GetVariableOnOther_ prefix.
 * It first checks that the builder's logic declares that variable and that TypeManager knows the
 * variable's type.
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
    /// 其他数据集的自定义变量块构建器
    /// </summary>
    [DynamicBlocksBuilder(prefix = "GetVariableOnOther_")]
    class GetVariableOnOtherBuilder : AbstractDynamicBlockBuilder
    {
        public override void MakeBlock(out Identified block, out Type type, XmlReader xmlReader, string blockType, BlockLogicBuilder builder, Type FieldType)
        {

            //获取自定义扩展Block
            string varName = blockType.Substring("GetVariableOnOther_".Length);

            string varType = builder.logic.GetVariableTypeByName(varName);

            if(varType == null)
            {
                throw new System.Exception("Can't find block variable name " + varName);
            }

            ScriptableTypeInfo typeInfo = TypeManager.GetInstance().FindTypeByFullName(varType);
            if (typeInfo == null)
            {
                throw new Exception("Can't find block variable type " + varType);
            }

            // The block type is not generic, so the resolved type serves only as a check that the
            // type exists.
            type = typeof(GetVariableOnOther);
            block = (Identified)Activator.CreateInstance(type, varName);
        }
    }
}
