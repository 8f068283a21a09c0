/*
 * Command block that stores a full local-space velocity as the "RigidBody_Velocity" status,
 * replacing any speed set before.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 3, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning)]
	public class RigidSetVelocity : Command
	{
		[SerializeField, BlockField("SPEED", 1)]
		public InputValue<Vector3> Speed = null;

		public RigidSetVelocity() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			RigidBodyLogic.EnableRigidBodyLogic(ubb);
			// An unconnected input stores zero, which stops the helper's movement without
			// disabling the helper.
			Vector3 speed = Speed == null ? new Vector3(0, 0, 0) : Speed.Run(ubb);
			ubb.SetStatus<Vector3>("RigidBody_Velocity", speed);
			return false;
		}
		
	}
}
