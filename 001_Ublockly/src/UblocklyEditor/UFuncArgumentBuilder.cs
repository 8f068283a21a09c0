/*
 * Builds the block that reads an argument of the function being built, named after the
 * UFuncArgument_ prefix.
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
    /// Function中参数块构建器
    /// </summary>
    [DynamicBlocksBuilder(prefix = "UFuncArgument_")]
    class UFuncArgumentBuilder : AbstractDynamicBlockBuilder
    {
        public override void MakeBlock(out Identified block, out Type type, XmlReader xmlReader, string blockType, BlockLogicBuilder builder, Type FieldType)
        {
            //获取自定义扩展Block
            string argumentName = blockType.Substring("UFuncArgument_".Length);

            // argNames and argTypes are parallel lists, so the name's position selects its type
            // full name. For example, the second argument sits at index 1 in both lists.
            int index = builder.function.argNames.IndexOf(argumentName);
            if (index < 0)
            {
                throw new System.Exception("找不到参数 " + argumentName);
            }
            string argumentType = builder.function.argTypes[index];
            ScriptableTypeInfo typeInfo = TypeManager.GetInstance().FindTypeByFullName(argumentType);

            Type realType = typeInfo.type;
            // UFuncArgument is closed over the resolved type and constructed with the argument
            // name.
            Type genericType = typeof(UFuncArgument<>);
            type = genericType.MakeGenericType(realType);
            block = (Identified)Activator.CreateInstance(type, argumentName);
        }
    }
}
