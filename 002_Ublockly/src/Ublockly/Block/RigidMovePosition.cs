/*
 * Command block that moves the running object's Rigidbody to a target position through a
 * coroutine.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 3, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning)]
	public class RigidMovePosition : Command
	{
		[SerializeField, BlockField("POSITION", 2)]
		public InputValue<Vector3> Position = null;

		public RigidMovePosition() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// An unconnected POSITION input targets the current position, so nothing moves.
			Vector3 pos = Position == null ? o.transform.position : Position.Run(ubb);
			ubb.StartCoroutine(MovePosition(o, pos));
			return false;
		}

		IEnumerator MovePosition(GameObject o, Vector3 position)
		{
			// Waiting for the fixed-update point runs MovePosition in physics timing; the
			// Rigidbody is fetched at that moment, not added.
			yield return new WaitForFixedUpdate();
			Rigidbody rb = o.GetComponent<Rigidbody>();
			rb.MovePosition(position);
		}
		
	}
}
