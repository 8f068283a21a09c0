/*
 * Command block that assigns the Sprite from a slot to the SpriteRenderer of the GameObject from
 * the other slot. Unlike SetSpriteImageByRes, the sprite comes from another block rather than a
 * Resources path.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;
 
namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.scene, Category = "GameObject/Sprite", env = BlockAttribute.ExecuteEnvironment.InScene , ShowdowBlocksXML = "<value name=\"gameObject\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>")]
	public  class SetSpriteSourceImage:Ublockly.Command 
	{
		[UnityEngine.SerializeField][BlockField("gameObject", 1)]
		public InputValue <GameObject> gameObject;
		[UnityEngine.SerializeField][BlockField("sprite", 2)]
		public InputValue <Sprite> sprite;
		public SetSpriteSourceImage()
		{
			
		}

		public override bool RunInternal (UnityEngine.GameObject o, UBlockBehaviour ubb)
		{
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

			// An empty sprite slot throws. A slot whose block yields null is accepted and clears
			// the renderer's sprite.
			if (sprite == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "图片凹槽为空");
			}

			Sprite sp = sprite.Run(ubb);
			gb.GetComponent<SpriteRenderer>().sprite = sp;
			return false;

		}
		
	}
}
