/*
 * Builds the block that reads a logic argument named after the Argument_ prefix. The name is
 * looked up in the builder's logic and its type name is resolved through TypeManager. An
 * InputArgument closed over that type is then created with the argument name.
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
    /// Script参数获取Block构建器
    /// </summary>
    [DynamicBlocksBuilder(prefix = "Argument_")]
    class InputArgumentBuilder : AbstractDynamicBlockBuilder
    {
        public override void MakeBlock(out Identified block, out Type type, XmlReader xmlReader, string blockType, BlockLogicBuilder builder, Type FieldType)
        {
            //获取自定义扩展Block
            string argType = blockType.Substring("Argument_".Length);

            ArgumentInfo argInfo = builder.logic.GetArgumentByName(argType);
            if(argInfo == null)
            {

                throw new System.Exception("Can't find block arguemnt name " + argType);
            }

            string typeName = argInfo.TypeName;
            Type genericType = typeof(InputArgument<>);
            ScriptableTypeInfo typeInfo = TypeManager.GetInstance().FindTypeByFullName(typeName);
            if (typeInfo == null)
            {
                throw new System.Exception("Can't find block arguemnt type " + typeName);
            }
            // For example, Argument_speed whose type is System.Single gives InputArgument<float>,
            // constructed with speed.
            type = genericType.MakeGenericType(typeInfo.type);
            block = (Identified)Activator.CreateInstance(type, argType);
        }
    }
}
