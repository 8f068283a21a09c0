/*
 * Value block that reports whether the SpriteRenderer on the GameObject from its slot is flipped
 * on the X axis. It is the reading counterpart of SetSpriteSlipX.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;
 
namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.scene, Category = "GameObject/Sprite", env = BlockAttribute.ExecuteEnvironment.InScene , PreviousConnection = null, nextStatement = null,ShowdowBlocksXML = "<value name=\"gameObject\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>")]
	public  class GetSpriteSlipX: Ublockly.InputValue<bool>
	{
		[UnityEngine.SerializeField][BlockField("gameObject", 1)]
		public InputValue <GameObject> gameObject;
		public GetSpriteSlipX()
		{
			
		}

		public override bool RunInternal (UnityEngine.GameObject o, UBlockBehaviour ubb)
		{
			// The checks run in this order: slot filled, slot value non-null, SpriteRenderer
			// present. Each failure throws UBlockExecuteErrorException carrying ubb and this
			// block, so no bool is returned on bad input.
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
			return gb.GetComponent<SpriteRenderer>().flipX;
		}

	}
}
