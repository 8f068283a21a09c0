/*
 * Command block that registers the shared RigidBodyLogic helper for the running behaviour, adding
 * a Rigidbody to its object if one is missing.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 3, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning)]
	public class RigidEnable : Command
	{
		public RigidEnable() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			RigidBodyLogic.EnableRigidBodyLogic(ubb);
			return false;
		}
		
	}
}
