/*
 * Command block that tints the material of a GameObject's SpriteRenderer. It checks the object
 * slot, its value and the renderer first. It then reads four numbers on a 0 to 255 scale and
 * divides each by 255 to get Unity's 0 to 1 colour channels.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;
 
namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.scene, Category = "GameObject/Sprite", env = BlockAttribute.ExecuteEnvironment.InScene , ShowdowBlocksXML = "<value name=\"gameObject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value><value name=\"r\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value><value name=\"g\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value><value name=\"b\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value><value name=\"opacity\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">255</field></shadow></value>")]
	public  class SetSpriteMaterialColor:Ublockly.Command 
	{
		[UnityEngine.SerializeField][BlockField("gameObject", 1)]
		public InputValue <GameObject> gameObject;
		[UnityEngine.SerializeField][BlockField("r", 2)]
		public InputValue <float> r;
		[UnityEngine.SerializeField][BlockField("g", 3)]
		public InputValue <float> g;
		[UnityEngine.SerializeField][BlockField("b", 4)]
		public InputValue <float> b;
		[UnityEngine.SerializeField][BlockField("opacity", 5)]
		public InputValue <float> opacity;
		public SetSpriteMaterialColor()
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
			// The four slots are read only after all the checks pass. Empty colour slots give 0.
			// An empty opacity slot gives 1, which is 1/255, about 0.004 alpha, after scaling.
			float _r = r==null?0 : r.Run(ubb);
			float _g = g==null?0 : g.Run(ubb);
			float _b = b==null?0 : b.Run(ubb);
			float _opacity = opacity==null?1 : opacity.Run(ubb);
			// Example: r 255, g 128, b 0 and opacity 255 give Color(1, 0.502, 0, 1). Reading
			// .material gives this renderer its own material instance, so other renderers that
			// shared the material keep their colour.
			gb.GetComponent<SpriteRenderer>().material.color = new Color(_r/255,_g/255,_b/255,_opacity/255);
			return false;

		}
		
	}
}
