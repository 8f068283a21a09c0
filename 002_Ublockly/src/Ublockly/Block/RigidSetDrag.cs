/*
 * Command block that writes a drag value to the Rigidbody from its RB input, which the editor
 * fills by default with the object's own Rigidbody through a shadow block.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 6, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning, 
	ShowdowBlocksXML = "<value name=\"RB\"><shadow  type = \"Ublockly.Block.SelfRigidbody\"></shadow></value>" + 
	"<value name=\"number\"><shadow type = \"Ublockly.Block.InputNumber\" >" +
	"<field name = \"VALUE\">1</field></shadow></value>")]
	public class RigidSetDrag : Command
	{
		[SerializeField, BlockField("RB", 1)]
		public InputValue<Rigidbody> rb = null;

		[SerializeField, BlockField("number", 2)]
		public InputValue<float> number = null;

		public RigidSetDrag() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// The shadow fills in 1, but if the slot is empty at run time the drag becomes 0.
			float n = number == null ? 0 : number.Run(ubb);//默认numberbox中填入的数字

			// Unlike the number, a missing RB input throws.
			if (rb == null)
			{
				throw new Exception("刚体为空");
			}

			rb.Run(ubb).drag = n;//设置刚体的阻力值为n
			return false;
		}
		
	}
}
