/*
 * Command block that stores an angular velocity as the behaviour's "RigidBody_AngularVelocity"
 * status, which RigidBodyLogic applies on fixed updates.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 3, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning)]
	public class RigidSetAngularVelocity : Command
	{
		[SerializeField, BlockField("SPEED", 1)]
		public InputValue<Vector3> Speed = null;

		public RigidSetAngularVelocity() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// Enabling first makes sure the helper that reads the status is registered; an
			// unconnected input stores zero.
			RigidBodyLogic.EnableRigidBodyLogic(ubb);
			Vector3 s = Speed == null ? Vector3.zero : Speed.Run(ubb);
			ubb.SetStatus<Vector3>("RigidBody_AngularVelocity", s);
			return false;
		}
		
	}
}
