/*
 * Command block that puts the GameObject from its first slot onto a layer looked up by name with
 * LayerMask.NameToLayer. Failures in the object checks throw UBlockExecuteErrorException.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 设置游戏对象所在层 运行环境的块
	/// </summary>
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.scene, Category = "GameObject", env = BlockAttribute.ExecuteEnvironment.InScene, BlockOrder = 70, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value><value name=\"name\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\">Default</field></shadow></value>")]
	public  class SetGameObjectLayer:Ublockly.Command 
	{
		[UnityEngine.SerializeField][BlockField("gameobject", 1)]
		public InputValue <GameObject> gameObject;
		[UnityEngine.SerializeField][BlockField("name", 2)]
		public InputValue <string> name;

		public SetGameObjectLayer()
		{

		}

		public override bool RunInternal (UnityEngine.GameObject o, UBlockBehaviour ubb)
		{
			// The layer name is read before the object checks. An empty slot falls back to a fixed
			// name.
			String _name = name==null?"Defalut":name.Run(ubb);
			if (gameObject == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
			}
			GameObject go = gameObject.Run(ubb);
			if (go == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
			}
			// NameToLayer returns -1 for a name that is not a layer defined in the project.
			go.layer = LayerMask.NameToLayer(_name);
			return false;
		}
	}
}
