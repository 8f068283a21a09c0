/*
 * Command block that adds a force to the Rigidbody from its RIGIDBODY input, using the POS input
 * as the force vector.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 9, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning)]
	public class RigidAddForce : Command
	{
		[SerializeField, BlockField("RIGIDBODY", 1)]
		public InputValue<Rigidbody> Rigid = null;
		[SerializeField, BlockField("POS", 2)]
		public InputValue<Vector3> Pos = null;

		public RigidAddForce() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			if (Rigid == null)
			{
				throw new Exception("刚体为空");
			}

			// An unconnected POS gives a zero vector, so the call adds no force; this block does
			// not go through RigidBodyLogic.
			Vector3 pos = Pos == null ? new Vector3(0, 0, 0) : Pos.Run(ubb);
			Rigid.Run(ubb).AddForce(pos);
			return false;

		}
		
	}
}
