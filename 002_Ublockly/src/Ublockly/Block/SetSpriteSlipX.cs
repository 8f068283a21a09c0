/*
 * Command block that sets the X flip of a GameObject's SpriteRenderer from a boolean slot. It is
 * the writing counterpart of GetSpriteSlipX, with the same three checks that throw
 * UBlockExecuteErrorException.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;
 
namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.scene, Category = "GameObject/Sprite", env = BlockAttribute.ExecuteEnvironment.InScene , ShowdowBlocksXML = "<value name=\"gameObject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value><value name=\"bool\"><shadow type = \"Ublockly.Block.InputBoolean\"></shadow></value>")]
	public  class SetSpriteSlipX:Ublockly.Command 
	{
		[UnityEngine.SerializeField][BlockField("gameObject", 1)]
		public InputValue <GameObject> gameObject;
		/// <summary>
		/// The C# field is _bool, but it is registered under the block field name "bool".
		/// </summary>
		[UnityEngine.SerializeField][BlockField("bool", 2)]
		public InputValue <bool> _bool;
		public SetSpriteSlipX()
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
			// The flag is read only after the checks pass. An empty slot gives false, which leaves
			// the sprite unflipped.
			bool b = _bool==null? false : _bool.Run(ubb);
			gb.GetComponent<SpriteRenderer>().flipX = b;
			return false;

		}
		
	}
}
