/*
 * Keeps one shared registry of block classes, built in the static constructor by scanning loaded
 * assemblies for BlockAttribute and rebuilt on request. Each entry holds the class, its attribute
 * and its BlockField fields sorted by Order. BlockLogicBuilder uses it to resolve a type name to a
 * class and to check whether a block is an entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using Ublockly;

namespace UblocklyEditor
{
	public sealed class BlockManager
	{
		static readonly BlockManager instance;

		public BlockInfo[] BlocksInfo;

        static BlockManager()
		{
			// The static constructor runs once, before first use, so GetInstance always returns a
			// registry that has already been filled.
			instance = new BlockManager();
			instance.RefreshBlocks();
		}

		BlockManager()
		{
		}

		/// <summary>
		/// 返回唯一实例
		/// </summary>
		public static BlockManager GetInstance()
		{
			return instance;
		}

		public static void RefreshBlockInfo() {
			instance.RefreshBlocks();
		}

        /// <summary>
        /// 刷新块信息
        /// </summary>
        private void RefreshBlocks()
        {
			List<BlockInfo> blockList = new List<BlockInfo>();
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

			foreach (Assembly assembly in assemblies)
			{
				// Any assembly whose full name contains "Editor" is left out of the scan.
				if( assembly.FullName.Contains( "Editor" ) ) continue;
				try
				{
					foreach(var type in assembly.GetTypes())
					{
						var attributes = type.GetCustomAttributes(typeof(BlockAttribute), false);
						if (attributes.Length != 0)
						{
							blockList.Add(GetBlockInfoFromType(type));
						}
					}
				}
				catch( Exception e )
				{
					// A failure while reading one assembly's types is logged, and the scan
					// continues with the other assemblies.
					Debug.Log( assembly );
					Debug.LogError( e );
				}
			}

			BlocksInfo = blockList.ToArray();
        }
        /// <summary>
        /// 构造BlockInfo对象(一个块类型)
        /// </summary>
        /// <param name="type">块类</param>
        /// <returns></returns>
        private BlockInfo GetBlockInfoFromType(System.Type type)
		{
			BlockInfo info = new BlockInfo();
			info.type = type;

			var blockAttributes = type.GetCustomAttributes(typeof(BlockAttribute), false);
			if (blockAttributes.Length == 0)
			{
				throw new Exception("Not a block type:" + type.AssemblyQualifiedName);
			}
			info.Attribute = (BlockAttribute)blockAttributes[0];

			// GetFields() with no flags returns only public fields, so non-public BlockField
			// fields are not listed here.
			FieldInfo[] fieldInfos = type.GetFields();
			List<BlockField> blockFields = new List<BlockField>();
			foreach (var fieldInfo in fieldInfos)
			{
				var fieldAttributes = fieldInfo.GetCustomAttributes(typeof(BlockFieldAttribute), false);
				if (fieldAttributes.Length == 0)
				{
					continue;
				}
				BlockFieldAttribute fieldAttribute = (BlockFieldAttribute)fieldAttributes[0];
				BlockField field = new BlockField();
				field.Attribute = fieldAttribute;
				field.Field = fieldInfo;

				blockFields.Add(field);
			}

			// The sort is ascending by Order; for example, fields with Order 2, 0 and 1 end up as
			// 0, 1, 2.
			blockFields.Sort((BlockField x, BlockField y) => {
				return x.Attribute.Order - y.Attribute.Order;
            });


			info.Fields = blockFields.ToArray();

			return info;
		}

		internal bool IsEntry(string type)
        {
			BlockInfo blockInfo = instance.FindBlockByType(type);
			// An unknown or null type name counts as not an entry.
			return blockInfo != null && blockInfo.Attribute.Entry;
        }

		internal BlockInfo FindBlockByType(string blockType)
        {
			// A linear scan that returns the first class whose full name equals the string
			// exactly, or null when there is none.
			foreach (BlockInfo info in BlocksInfo)
			{
				if (info.type.FullName == blockType)
				{
					return info;
				}
			}
			return null;
        }
    }
}
