/*
 * Command block that sets a GameObject's Rigidbody2D velocity from a Vector2 input. RunInternal
 * resolves the gameobject input and checks both the object and its Rigidbody2D, raising a separate
 * error exception for each missing piece, then writes the velocity.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.UpdateFrame, Category = "Physics/RigidBody2D",env = BlockAttribute.ExecuteEnvironment.GameRunning
		, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>" +
		"<value name=\"velocity\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow>" +
		"<shadow type=\"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field>" +
		"</shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
	public class SetRigid2DVelocity : Command
	{
		[SerializeField, BlockField("gameobject", 1)]
		public InputValue<GameObject> gameobject = null;

		[SerializeField, BlockField("velocity", 2)]
		public InputValue<Vector2> velocity = null;

		public SetRigid2DVelocity() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// The velocity is read before the object checks; an unconnected input gives zero.
			Vector2 _velocity = velocity == null ? Vector2.zero : velocity.Run(ubb);

			if(gameobject == null){
                throw new UBlockExecuteErrorException(ubb,this, "游戏对象未放入块");
            }

			GameObject obj = gameobject.Run(ubb);

			if(obj == null){
				throw new UBlockExecuteErrorException(ubb,this, "找不到要修改的游戏对象");
			}
			
			if(obj.GetComponent<Rigidbody2D>() == null){
				throw new UBlockExecuteErrorException(ubb,this, "找不到2D刚体组件(Rigidbody2D)");
			}
			
			// Unlike the 3D set-velocity blocks, this writes Rigidbody2D.velocity directly rather
			// than storing a status for RigidBodyLogic.
			obj.GetComponent<Rigidbody2D>().velocity = _velocity;
			return false;

		}
		
	}
}
