/*
 * Builds a NewCustomData block from a blockType of the form NewCustomDataType:libSN/cdtSN.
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
    /// 工具箱自定义类型构造器
    /// </summary>
   [DynamicBlocksBuilder(prefix = "NewCustomDataType:")]
    class NewCustomDataType : AbstractDynamicBlockBuilder
    {
        public override void MakeBlock(out Identified block, out Type type, XmlReader xmlReader, string blockType, BlockLogicBuilder builder, Type FieldType)
        {
            //获取自定义扩展Block
            string blockTypeFullName = blockType.Substring("NewCustomDataType:".Length);
            // The segment after the first slash becomes cdtSN, the value given to the block. For
            // example, NewCustomDataType:L1/C7 gives NewCustomData built with C7, and a name with
            // no slash makes Ary[1] throw.
            string[] Ary = blockTypeFullName.Split('/');
            string libSN = Ary[0];
            string cdtSN = Ary[1];

            type = typeof(Ublockly.Block.NewCustomData);

            block = (NewCustomData)Activator.CreateInstance(type, cdtSN);
        }
    }
}
