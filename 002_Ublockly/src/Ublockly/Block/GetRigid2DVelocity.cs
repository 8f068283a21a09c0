/*
 * Value block that reads one axis of a GameObject's Rigidbody2D velocity. The dropdown supplies
 * the axis choice stored in valuename. RunInternal resolves the connected gameobject input, checks
 * that it has a Rigidbody2D, then returns the x or y component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.EveryFrame, Category = "Physics/RigidBody2D",PreviousConnection =null,nextStatement =null, env = BlockAttribute.ExecuteEnvironment.GameRunning,
		ShowdowBlocksXML="<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
	public class GetRigid2DVelocity: InputValue<float>
	{
		[SerializeField, BlockField("gameobject", 1)]
		public InputValue<GameObject> gameObject = null;//填入游戏对象

		[SerializeField, BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;//下拉菜单x、y轴

		public GetRigid2DVelocity() : base() { }

		/// <summary>
		/// Offers the same two entries for any field name; each key and value is the axis letter
		/// that the switch below matches.
		/// </summary>
		public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            list.Add("x", "x");
            list.Add("y", "y");
            return list;
        }
        

		public override float RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// Each missing piece (the input, the resolved object, the Rigidbody2D) raises its own
			// error exception instead of producing a default value.
			if(gameObject == null){
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }

			GameObject obj = gameObject.Run(ubb);//获取游戏对象，如果物体不存在则抛异常

			if(obj == null){
				throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
			}
			
			if(obj.GetComponent<Rigidbody2D>() == null){
				throw new UBlockExecuteErrorException(ubb, this, "找不到2D刚体组件(Rigidbody2D)");
			}
			

			// Any valuename other than exactly "x" or "y", including null, falls through and
			// yields 0.
			switch (valuename)
			{
				case "x":
					return obj.GetComponent<Rigidbody2D>().velocity.x;

				case "y":
					return obj.GetComponent<Rigidbody2D>().velocity.y;
			}return 0;

		}
		
	}
}
