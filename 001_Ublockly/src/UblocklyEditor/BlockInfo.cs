using System;
using System.Reflection;
using Ublockly;

namespace UblocklyEditor
{
	/// <summary>
	/// 一个块类型: 类, 它的 BlockAttribute, 按 Order 排好的字段
	/// </summary>
	public class BlockInfo
	{
		public Type type;
		public BlockAttribute Attribute;
		public BlockField[] Fields;
	}

	/// <summary>
	/// 块的一个字段和它的 BlockFieldAttribute
	/// </summary>
	public class BlockField
	{
		public BlockFieldAttribute Attribute;
		public FieldInfo Field;
	}
}
