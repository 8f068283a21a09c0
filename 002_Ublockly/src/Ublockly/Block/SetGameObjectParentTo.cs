/*
 * Command block that reparents the object from the gameobj slot under the object from gameobj2.
 * The first slot is fully checked before the second is evaluated. Any empty slot or null result
 * throws UBlockExecuteErrorException, so no reparenting happens unless both objects are found.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.scene, Category = "GameObject", env = BlockAttribute.ExecuteEnvironment.InScene, BlockOrder = 20, ShowdowBlocksXML = "<value name=\"gameobj\"><shadow type=\"Ublockly.Block.SelfGameObject\"></shadow></value><value name=\"gameobj2\"><shadow type=\"Ublockly.Block.SelfGameObject\"></shadow></value>")]
	public  class SetGameObjectParentTo:Ublockly.Command 
	{
		[UnityEngine.SerializeField][BlockField("gameobj", 1)]
		public InputValue <GameObject> gameobj;
		[UnityEngine.SerializeField][BlockField("gameobj2", 2)]
		public InputValue <GameObject> gameobj2;
		public SetGameObjectParentTo()
		{
			
		}

		public override bool RunInternal (UnityEngine.GameObject o, UBlockBehaviour ubb)
		{
			if (gameobj==null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
			}
			GameObject gb = gameobj.Run(ubb);
			if (gb == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
			}

			if (gameobj2==null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
			}
			GameObject gb2 = gameobj2.Run(ubb);
			if (gb2 == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
			}

			// SetParent with one argument keeps the child's world position, rotation and scale, so
			// only its local values change.
			gb.transform.SetParent(gb2.transform);
			return false;

		}
		
	}
}
