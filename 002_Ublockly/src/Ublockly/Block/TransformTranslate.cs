/*
 * Command block that moves a target Transform along a direction vector by a distance per second,
 * taking one frame's step each run. Direction and distance are evaluated before the target, and
 * empty ones become zero. An empty or null target raises UBlockExecuteWarningException.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 指令 向指定方向移动一段距离
	/// </summary>
	[Serializable]
	[Block(new[]{BlockAttribute.CrossFrameType.LuaScript}, BlockOrder = 2, Category = "GameObject/GameObjectMove", env = BlockAttribute.ExecuteEnvironment.Common, ShowdowBlocksXML = "<value name=\"transform\"><shadow type=\"Ublockly.Block.SelfTransform\"></shadow></value>" + "<value name=\"location\"><shadow type=\"Ublockly.Block.InputVector3Direction\"></shadow></value>" + "<value name=\"distance\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
	public class TransformTranslate : Command
	{
		[SerializeField]
		[BlockField("transform", 1)]
		public InputValue<Transform> targetTransform = null;
		[SerializeField]
		[BlockField("location", 2)]
		public InputValue<Vector3> location = null;
		[SerializeField]
		[BlockField("distance", 3)]
		public InputValue<float> distance = null;
		public TransformTranslate()
		{
		}
		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			Vector3 curLocation = (location == null) ? Vector3.zero : location.Run(ubb);
			float curDistance = (distance == null) ? 0 : distance.Run(ubb);
			if (targetTransform == null)
				throw new UBlockExecuteWarningException(ubb, this, "三维变换未放入块");
			Transform curTransform = targetTransform.Run(ubb);
			if (curTransform == null)
				throw new UBlockExecuteWarningException(ubb, this, "找不到三维变换");
			// The step is direction times distance times Time.deltaTime, taken in the Transform's
			// own space because that is Translate's default. E.g. (0,0,1) with distance 1 and
			// deltaTime 0.02 moves 0.02 units along local Z. A direction that is not unit length
			// scales the step as well.
			curTransform.Translate(curLocation * curDistance * Time.deltaTime);
			return false;
		}
	}
}
