/*
 * Command block that applies an explosion force to the running object's Rigidbody, using POWER, a
 * POS centre and RADIUS.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 9, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning)]
	public class RigidAddExplosionForce1 : Command
	{
		[SerializeField, BlockField("POWER", 1)]
		public InputValue<float> Power = null;
		[SerializeField, BlockField("POS", 2)]
		public InputValue<Vector3> Pos = null;
		[SerializeField, BlockField("RADIUS", 3)]
		public InputValue<float> Radius = null;

		public RigidAddExplosionForce1() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// POWER and RADIUS are required and throw when unconnected, while POS defaults to the
			// world origin.
			if(Power == null){
				throw new Exception("POWER has not been set.");
			}
			if(Radius == null){
				throw new Exception("RADIUS has not been set.");
			}
			
			// Registers the shared fixed-update helper and adds a Rigidbody to the behaviour's
			// object if it lacks one, before the force call reads it.
			RigidBodyLogic.EnableRigidBodyLogic(ubb);
			Vector3 pos = Pos == null ? new Vector3(0, 0, 0) : Pos.Run(ubb);
			o.GetComponent<Rigidbody>().AddExplosionForce(Power.Run(ubb), pos, Radius.Run(ubb));
			return false;
		}
		
	}
}
