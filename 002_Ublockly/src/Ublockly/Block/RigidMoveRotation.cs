/*
 * Command block that turns the running object's Rigidbody to a target rotation, read from the
 * field keyed POSITION, through a coroutine.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 3, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning)]
	public class RigidMoveRotation : Command
	{
		[SerializeField, BlockField("POSITION", 2)]
		public InputValue<Quaternion> Rotation = null;

		public RigidMoveRotation() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// An unconnected input keeps the current rotation.
			Quaternion rot = Rotation == null ? o.transform.rotation : Rotation.Run(ubb);
			ubb.StartCoroutine(MovePosition(o, rot));
			return false;
		}

		IEnumerator MovePosition(GameObject o, Quaternion rotation)
		{
			// The rotation is applied after waiting for the fixed-update point, on whatever
			// Rigidbody the object has at that moment.
			yield return new WaitForFixedUpdate();
			Rigidbody rb = o.GetComponent<Rigidbody>();
			rb.MoveRotation(rotation);
		}
		
	}
}
