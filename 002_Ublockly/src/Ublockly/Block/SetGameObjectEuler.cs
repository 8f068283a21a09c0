/*
 * Command block that sets a chosen GameObject's world rotation from Euler angles in degrees. The
 * angles are evaluated first. With no angle slot the block does nothing; otherwise an empty or
 * null object slot throws UBlockExecuteErrorException.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 指令 设置物体运动的欧拉角,向量三分量分别为x,y,z轴的值
	/// </summary>
	[Serializable]
	[Block(new[]{BlockAttribute.CrossFrameType.LuaScript}, BlockOrder = 2, Category = "GameObject/GameObjectRotate", env = BlockAttribute.ExecuteEnvironment.Common, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>" + "<value name=\"euler\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" + "<shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" + "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" + "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
	public class SetGameObjectEuler : Command 
	{
		[SerializeField]
		[BlockField("gameobject", 1)]
		public InputValue<GameObject> gameobject = null;
		[SerializeField]
		[BlockField("euler", 2)]
		public InputValue<Vector3> euler = null;
		public SetGameObjectEuler()
		{
		}
		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// An empty euler slot ends the block before the object slot is checked, so the object
			// input is never evaluated in that case.
			if (euler == null)
				return false;
			Vector3 curPos = euler.Run(ubb);
			if (gameobject == null)
				throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
			GameObject curObj = gameobject.Run(ubb);
			if (curObj == null)
				throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");

			// Quaternion.Euler reads the vector as degrees about X, Y and Z; e.g. (0,180,0) makes
			// the object face world -Z. The existing world rotation is replaced, not added to.
			curObj.transform.rotation = Quaternion.Euler(curPos);

			return false;
		}
	}
}
