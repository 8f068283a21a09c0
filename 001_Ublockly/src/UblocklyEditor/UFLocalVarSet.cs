/*
 * Builds a SetLocalVariable block. It is not generic, so neither the XML nor the slot type is
 * consulted.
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
    /// UFunction的局部变量设置Block的构造
    /// </summary>
    [DynamicBlocksBuilder(prefix = "variables_set")]
    class UFLocalVarSet : AbstractDynamicBlockBuilder
    {
        public override void MakeBlock(out Identified block, out Type type, XmlReader xmlReader, string blockType, BlockLogicBuilder builder, Type FieldType)
        {
            type = typeof(SetLocalVariable);
            block = (Identified)Activator.CreateInstance(type);
        }
    }
}
