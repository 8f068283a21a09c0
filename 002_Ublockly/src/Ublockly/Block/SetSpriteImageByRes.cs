/*
 * Command block that loads a Sprite from a Resources path given by a string slot. It assigns that
 * Sprite to the SpriteRenderer of the GameObject from the other slot, after checking the slot, the
 * object and the renderer.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;
 
namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.scene, Category = "GameObject/Sprite", env = BlockAttribute.ExecuteEnvironment.InScene , ShowdowBlocksXML = "<value name=\"gameObject\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value><value name=\"resPath\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
	public  class SetSpriteImageByRes:Ublockly.Command 
	{
		[UnityEngine.SerializeField][BlockField("gameObject", 1)]
		public InputValue <GameObject> gameObject;
		[UnityEngine.SerializeField][BlockField("resPath", 2)]
		public InputValue <string> resPath;
		public SetSpriteImageByRes()
		{
			
		}

		public override bool RunInternal (UnityEngine.GameObject o, UBlockBehaviour ubb)
		{
			// The path is read before the object checks. An empty slot gives an empty path.
			String _resPath = resPath==null?String.Empty : resPath.Run(ubb);
			if (gameObject == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
			}
			GameObject gb = gameObject.Run(ubb);
			if (gb == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");
			}

			if (gb.GetComponent<SpriteRenderer>() == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "找不到SpriteRenderer组件");
			}
			// The path is relative to a Resources folder. Resources.Load returns null when nothing
			// of type Sprite exists there, and the "as" cast also yields null, so an unmatched
			// path clears the sprite instead of throwing.
			gb.GetComponent<SpriteRenderer>().sprite = Resources.Load(_resPath, typeof(Sprite)) as Sprite;
			return false;

		}
		
	}
}
