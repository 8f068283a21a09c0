/*
 * Command block that switches off the shared RigidBodyLogic helper for the running behaviour, and
 * also destroys its Rigidbody when REMOVE_RIGIDBODY is ticked.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 3, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning)]
	public class RigidDisable : Command
	{
		[SerializeField, BlockField("REMOVE_RIGIDBODY", 1)]
		public bool REMOVE_RIGIDBODY = false;

		public RigidDisable() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			RigidBodyLogic.DisableRigidBodyLogic(ubb, REMOVE_RIGIDBODY);
			return false;
		}
		
	}
}
