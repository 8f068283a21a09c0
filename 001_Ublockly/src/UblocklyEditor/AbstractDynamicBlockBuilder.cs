using System;
using System.Xml;

namespace UblocklyEditor
{
	/// <summary>
	/// Builds blocks whose type names start with a registered prefix. The builder must set the
	/// block or its type and may advance the reader. A null block with a non-null type lets the
	/// caller create the instance later.
	/// </summary>
	public abstract class AbstractDynamicBlockBuilder
	{
		// 构建出块的实例
		// @Block
		// @Type 对应的Block类型
		// @xmlReader xml解析器
		// @blockType 块的类型
		// @builder 构造器
		// @FieldType 块需要的类型
		public abstract void MakeBlock( out Ublockly.Identified block, out Type type, XmlReader xmlReader, string blockType, BlockLogicBuilder builder, Type FieldType );
	}
}
