/*
 * Command block that turns a chosen GameObject so its forward axis points at a world position. The
 * position is evaluated first, then the object input. A missing position quietly does nothing,
 * while a missing object slot or a null object raises a UBlockExecuteErrorException carrying this
 * block.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 让游戏对象看向某个坐标
	/// </summary>
	[Serializable]
	[Block(new[]{BlockAttribute.CrossFrameType.LuaScript}, BlockOrder = 4, Category = "GameObject/GameObjectRotate", env = BlockAttribute.ExecuteEnvironment.Common, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>" + "<value name=\"position\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" + "<shadow type=\"Ublockly.Block.InputVector3\" >" + "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" + "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" + "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
	public class GameObjectLookAt : Command
	{
		[SerializeField]
		[BlockField("gameobject", 1)]
		public InputValue<GameObject> gameobject = null;
		[SerializeField]
		[BlockField("position", 2)]
		public InputValue<Vector3> position = null;
		public GameObjectLookAt()
		{
		}
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
			// Without a position slot the block exits before the object slot is looked at, so an
			// empty object slot then goes unreported.
			if (position == null)
				return false;
			Vector3 curPos = position.Run(ubb);
			if (gameobject == null)
				throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
			GameObject curObj = gameobject.Run(ubb);
			if (curObj == null)
				throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");

			// LookAt treats curPos as world space; e.g. an object at (0,0,0) looking at (0,0,5)
			// ends up facing along +Z.
			curObj.transform.LookAt(curPos);

			// Returns false straight after the single LookAt call.
			return false;
		}
    }
}
