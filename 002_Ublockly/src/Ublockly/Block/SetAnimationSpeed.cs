/*
 * Sets one playback speed on every clip of a GameObject's legacy Animation component. The object
 * comes from an input, and the speed comes from a numeric input whose XML default is 0.
 */
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 设置动画播放速度
	/// </summary>
	[System.Serializable]
	[BlockAttribute(BlockAttribute.CrossFrameType.Both,ShowdowBlocksXML = "<value name=\"gameobject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"></shadow></value>" +
					"<value name=\"speed\"><shadow type =\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>",
		env = BlockAttribute.ExecuteEnvironment.Safe,Category = "GameObject/Animation",BlockOrder = 5)]
	public class SetAnimationSpeed : Command
	{
		/// <summary>
		/// 游戏对象
		/// </summary>
		[SerializeField, BlockField("gameobject", 1)]
		public InputValue<GameObject> gameObject;
		/// <summary>
		/// 动画速度
		/// </summary>
		[SerializeField, BlockField("speed", 2)]
		public InputValue<float> speed;
		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			if (gameObject == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
			}
			GameObject comp = gameObject.Run(ubb);
			if (comp == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
			}
			// The speed is read before the Animation lookup, so its input runs even if the next
			// check throws.
			float speedA = speed.Run(ubb);
			Animation anim = comp.GetComponent<Animation>();
			if (anim == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "找不到动画组件(Animation)");
			}
			// Enumerating an Animation yields an AnimationState for each clip it holds, so every
			// clip gets the same speed; for example, 2 plays each one twice as fast.
			foreach (AnimationState smokeState in anim)
			{
				smokeState.speed = speedA;
			}
			return false;
		}
	}
}
