/*
 * Command block that copies the world position and rotation of a target Transform onto the
 * GameObject passed to RunInternal, leaving scale alone. An empty target slot or a null target
 * raises UBlockExecuteWarningException rather than the error exception used by neighbouring
 * blocks.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 指令 设置游戏对象的三维变换（使游戏对象的位置和旋转与已设置的三维变换一致）
	/// </summary>
	[Serializable]
	[Block(new[]{BlockAttribute.CrossFrameType.LuaScript}, BlockOrder = 70, env = BlockAttribute.ExecuteEnvironment.Common, Category = "GameObject/GameObjectMove")]
	public class SetTransform : Command
	{
		[SerializeField]
		[BlockField("rectTransform", 1)]
		public InputValue<Transform> Transform = null;
		public SetTransform()
		{
		}
		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			if (Transform == null)
				throw new UBlockExecuteWarningException(ubb, this, "未设置目标");
			Transform target = Transform.Run(ubb);
			if (target == null)
				throw new UBlockExecuteWarningException(ubb, this, "目标为空，不生效");

			o.transform.position = target.position;
			o.transform.rotation = target.rotation;
			return false;
		}

	}
}
