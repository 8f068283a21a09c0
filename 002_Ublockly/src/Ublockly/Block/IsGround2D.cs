/*
 * Value block that tests whether something in a named layer lies just beneath the running object,
 * using a thin 2D box cast downward from the object's position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.EveryFrame, BlockOrder = 3, Category = "Physics/RigidBody2D", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.GameRunning
		, ShowdowBlocksXML = "<value name=\"Mask\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\">Default</field></shadow></value>" +
		"<value name=\"dis\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>")]
	public class IsGround2D : InputValue<bool>
	{
		[SerializeField, BlockField("Mask", 1)]
		public InputValue<string> layerName = null;

		[SerializeField, BlockField("dis", 2)]
		public InputValue<float> dis = null;

		public IsGround2D() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			string _layerName = layerName == null ? string.Empty: layerName.Run(ubb);
			// Builds a single-layer bit mask from the layer name; an unconnected Mask input passes
			// an empty name.
			LayerMask mask = 1 << LayerMask.NameToLayer(_layerName);
			float _dis = dis == null? 0 : dis.Run(ubb);

			if(o.GetComponent<Collider2D>() == null)
            {
				throw new UBlockExecuteErrorException(ubb,this, "未找到2d碰撞体(Collider2D)组件");
			}
			// The box is the collider's width minus dis and 0.1 tall, cast down half the collider
			// height plus 0.01; e.g. bounds of 1x2 with dis 0.2 give a 0.8-wide box cast 1.01
			// units.
			RaycastHit2D hit = Physics2D.BoxCast(o.transform.position, new Vector2((o.GetComponent<Collider2D>().bounds.size.x - _dis), 0.1f), 0,
				Vector2.down, (o.GetComponent<Collider2D>().bounds.size.y / 2) + 0.01f, mask.value);

			// RaycastHit2D converts to true when the cast hit a collider.
			return hit;
			
		}
		
	}
}
