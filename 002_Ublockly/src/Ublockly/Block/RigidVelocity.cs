/*
 * Command block that writes the Position input straight into the velocity of the Rigidbody from
 * its RB input, without going through RigidBodyLogic.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 4, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning, ShowdowBlocksXML = "<value name=\"RB\"><shadow type = \"Ublockly.Block.SelfRigidbody\"></shadow></value>")]
	public class RigidVelocity : Command
	{
		[SerializeField, BlockField("RB", 1)]
		public InputValue<Rigidbody> rb = null;

		[SerializeField, BlockField("POSITION", 2)]
		public InputValue<Vector3> Position = null;

		public RigidVelocity() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// A missing RB input throws, while a missing Position sets the velocity to zero.
			if (rb == null)
			{
				throw new Exception("刚体为空");
			}

			Vector3 position = Position == null ? new Vector3(0, 0, 0) : Position.Run(ubb);

			rb.Run(ubb).velocity = position;
			return false;
		}
		
	}
}
