/*
 * Sets the playback speed of a GameObject's Animator from a target-object input and a numeric
 * input. Every failure here, from an empty slot to a missing Animator, is raised as a warning
 * rather than an error.
 */
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 动作状态机速度设定
	/// </summary>
	[System.Serializable]
	[BlockAttribute(BlockAttribute.CrossFrameType.Both,ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)" +
					   "<value name=\"value\"><shadow type = \"Ublockly.Block.InputNumber\"></shadow></value>",
		env = BlockAttribute.ExecuteEnvironment.Safe,Category =  "GameObject/Animation",BlockOrder = 5)]
	public class AnimatorSetSpeed : Command
	{
		/// <summary>
		/// 游戏对象
		/// </summary>
		[SerializeField, BlockField("gameobject", 1)]
		public InputValue<GameObject> gameobject;
		/// <summary>
		/// 动作状态机速度
		/// </summary>
		[SerializeField, BlockField("value", 2)]
		public InputValue<float> value;
		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// The speed input is evaluated before any check, so it runs even when a later check
			// throws; an empty speed slot yields 0, which sets the Animator's speed to zero.
			float SpeedValue = value == null ? 0 : value.Run(ubb);
			if (gameobject == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
			}
			GameObject gameObject = gameobject.Run(ubb);
			if (gameObject == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "找不到游戏对象");
			}
			// As with the other Animator blocks, an object without an Animator raises a block warning.
			Animator comp = gameObject.GetComponent<Animator>();
			if (comp == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "找不到Animator组件");
			}
			comp.speed = SpeedValue;
			return false;
		}
	}
}
