/*
 * Command block that stores a forward-only speed as the behaviour's "RigidBody_Velocity" status
 * for RigidBodyLogic to apply.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 3, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning)]
	public class RigidSetSpeed : Command
	{
		[SerializeField, BlockField("SPEED", 1)]
		public InputValue<float> Speed = null;

		public RigidSetSpeed() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			RigidBodyLogic.EnableRigidBodyLogic(ubb);
			float speed = Speed == null ? 0 : Speed.Run(ubb);
			// The speed goes on local z, which RigidBodyLogic rotates into the object's forward
			// direction; e.g. a speed of 3 moves the object 3 units per second forward.
			Vector3 v = new Vector3(0, 0, speed);
			ubb.SetStatus<Vector3>("RigidBody_Velocity", v);
			return false;
		}
		
	}
}
