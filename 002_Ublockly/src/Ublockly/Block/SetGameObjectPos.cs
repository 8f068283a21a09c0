/*
 * Command block that places a chosen GameObject at an absolute world position. The position input
 * is evaluated first and defaults to the world origin when empty. The object input is then
 * required, and an empty slot or a null result throws UBlockExecuteErrorException.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 设置游戏对象的位置
	/// </summary>
	[Serializable]
	[Block(new[]{BlockAttribute.CrossFrameType.LuaScript}, BlockOrder = 1, Category = "GameObject/GameObjectMove", env = BlockAttribute.ExecuteEnvironment.Common, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)" + "<value name=\"pos\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" + "<shadow type=\"Ublockly.Block.InputVector3\">" + "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" + "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\" ><field name=\"VALUE\">0</field></shadow></value>" + "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\" ><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
	public class SetGameObjectPos : Command
	{
		[SerializeField]
		[BlockField("gameobject", 1)]
		public InputValue<GameObject> gameobject = null;
		[SerializeField]
		[BlockField("pos", 2)]
		public InputValue<Vector3> pos = null;
		public SetGameObjectPos()
		{
		}
		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			Vector3 curPos = (pos == null) ? Vector3.zero : pos.Run(ubb);
			if (gameobject == null)
				throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
			GameObject curObj = gameobject.Run(ubb);
			if (curObj == null)
				throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");

			// Setting the world position puts the object at curPos whatever its parent, and Unity
			// works out the matching localPosition. E.g. (5,1,0) under a parent at (5,0,0) with no
			// rotation or scale gives localPosition (0,1,0).
			curObj.transform.position = curPos;

			return false;
		}
	}
}
