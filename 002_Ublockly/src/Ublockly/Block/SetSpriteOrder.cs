/*
 * Command block that sets the sortingOrder of a GameObject's SpriteRenderer from a number slot.
 * The number is read first with 0 as the fallback; then the object slot, its value and the
 * renderer are checked.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;
 
namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.scene, Category = "GameObject/Sprite", env = BlockAttribute.ExecuteEnvironment.InScene , ShowdowBlocksXML = "<value name=\"gameObject\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value><value name=\"value\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>")]
	public  class SetSpriteOrder:Ublockly.Command 
	{
		[UnityEngine.SerializeField][BlockField("gameObject", 1)]
		public InputValue <GameObject> gameObject;
		[UnityEngine.SerializeField][BlockField("value", 2)]
		public InputValue <float> value;
		public SetSpriteOrder()
		{
			
		}

		public override bool RunInternal (UnityEngine.GameObject o, UBlockBehaviour ubb)
		{
			float _value = value==null? 0 : value.Run(ubb);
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
			// The cast truncates toward zero: 2.7 gives 2 and -2.7 gives -2. Within one sorting
			// layer, a higher sortingOrder draws in front.
			gb.GetComponent<SpriteRenderer>().sortingOrder = (int)_value;
			return false;

		}
		
	}
}
