/*
 * Command block that sets isKinematic on the Rigidbody of the GameObject from its gameobj input,
 * with the bool input giving the flag.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, BlockOrder = 3, Category = "Physics/RigidBody", env = BlockAttribute.ExecuteEnvironment.GameRunning,
		ShowdowBlocksXML ="<value name=\"gameobj\"><shadow type=\"Ublockly.Block.SelfGameObject\"></shadow></value>" + 
		"<value name=\"bool\"><shadow type = \"Ublockly.Block.InputBoolean\"></shadow></value>")]
	public class RigidSetKinematic : Command
	{
		[SerializeField, BlockField("gameobj", 1)]
		public InputValue<GameObject> gameObject = null;

		[SerializeField, BlockField("bool", 2)]
		public InputValue<bool> value = null;

		public RigidSetKinematic() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// The flag is read before the object checks and defaults to false when unconnected.
			bool v = value == null ? false : value.Run(ubb);

			if(gameObject == null){
                throw new Exception("游戏对象未放入块");
            }

			GameObject obj = gameObject.Run(ubb);

			if (obj == null)
			{
				throw new Exception("找不到游戏对象");
			}

			// This makes sure the behaviour's own object has a Rigidbody and the helper; the flag
			// is then written to the Rigidbody on obj.
			RigidBodyLogic.EnableRigidBodyLogic(ubb);
			obj.GetComponent<Rigidbody>().isKinematic = v;

			return false;
		}
		
	}
}
