/*
 * Moves the playhead of one named clip on a GameObject's legacy Animation component to a given
 * time. It resolves the object, then the time and clip name, then looks up the AnimationState by
 * name and writes its time.
 */
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 设置动画播放时间
	/// </summary>
	[System.Serializable]
	[BlockAttribute(BlockAttribute.CrossFrameType.Both,ShowdowBlocksXML = "<value name=\"gameobject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"></shadow></value>" +
					"<value name=\"time\"><shadow type =\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>" +
					"<value name=\"name\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>",
		env = BlockAttribute.ExecuteEnvironment.Safe,Category = "GameObject/Animation",BlockOrder = 5)]
	public class SetAnimationTime : Command
	{
		/// <summary>
		/// 游戏对象
		/// </summary>
		[SerializeField, BlockField("gameobject", 1)]
		public InputValue<GameObject> gameObject;
		/// <summary>
		/// 动作名
		/// </summary>
		[SerializeField, BlockField("name", 2)]
		public InputValue<string> name;
		/// <summary>
		/// 动画时间
		/// </summary>
		[SerializeField, BlockField("time", 3)]
		public InputValue<float> time;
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
			// Time and name are both evaluated before the component lookup; the time is in
			// seconds, so 1.5 puts the clip one and a half seconds in.
			float timeA = time.Run(ubb);
			string nameA = name.Run(ubb);
			Animation anim = comp.GetComponent<Animation>();
			if (anim == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "找不到动画组件(Animation)");
			}
			// The name indexer returns null when no clip has that name, which the next check turns
			// into an error.
			AnimationState state = anim[nameA];
			if (state == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "找不到动画片段");
			}
			state.time = timeA;
			return false;
		}
	}
}
