/*
 * Command block that places a chosen GameObject at a position given in its parent's coordinate
 * space. The position is evaluated before the object. An empty position slot means the parent's
 * origin, and an empty or null object slot throws UBlockExecuteErrorException.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 指令 游戏对象 将位置
	/// </summary>
	[Serializable]
	[Block(new[]{BlockAttribute.CrossFrameType.LuaScript}, BlockOrder = 1, Category = "GameObject/GameObjectMove", env = BlockAttribute.ExecuteEnvironment.Common, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)" + "<value name=\"pos\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" + "<shadow type=\"Ublockly.Block.InputVector3\">" + "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" + "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\" ><field name=\"VALUE\">0</field></shadow></value>" + "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\" ><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
	public class SetGameObjectLocalPos : Command
	{
		[SerializeField]
		[BlockField("gameobject", 1)]
		public InputValue<GameObject> gameobject = null;
		[SerializeField]
		[BlockField("pos", 2)]
		public InputValue<Vector3> pos = null;
		public SetGameObjectLocalPos()
		{
		}
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
			// Unlike SetGameObjectEuler, an empty input here still acts: the object is moved to
			// Vector3.zero.
			Vector3 curPos = (pos == null) ? Vector3.zero : pos.Run(ubb);
			if (gameobject == null)
				throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
			GameObject curObj = gameobject.Run(ubb);
			if (curObj == null)
				throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");

			// localPosition is relative to the parent. E.g. (0,1,0) under a parent at (5,0,0) with
			// no rotation or scale lands at world (5,1,0); for a root object it equals the world
			// position.
			curObj.transform.localPosition = curPos;

			return false;
        }
    }
}
