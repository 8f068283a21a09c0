/*
 * Fires a named trigger on a GameObject's Animator. It checks in this order: object slot, resolved
 * object, Animator, name slot, resolved name. An empty object slot or a null object raises an
 * error, while a missing Animator or name raises a warning.
 */
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 动作状态机触发器参数设定
	/// </summary>
	[System.Serializable]
	[BlockAttribute(BlockAttribute.CrossFrameType.Both,ShowdowBlocksXML = "<value name=\"name\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>" +
                    "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)",
        env = BlockAttribute.ExecuteEnvironment.Safe,Category = "GameObject/Animation",BlockOrder = 5)]
	public class AnimatorSetTrigger : Command
	{
		/// <summary>
		/// 游戏对象
		/// </summary>
		[SerializeField, BlockField("gameobject", 1)]
		public InputValue<GameObject> gameobject;
		/// <summary>
		/// 动作状态机动作名
		/// </summary>
		[SerializeField, BlockField("name", 2)]
		public InputValue<string> name;

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			if (gameobject == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
			}
			GameObject gameObject = gameobject.Run(ubb);
			if (gameObject == null)
			{
				throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");
			}

			// GetComponent returns null when the object has no Animator, which the next check
			// catches.
			Animator comp = gameObject.GetComponent<Animator>();

			if (comp == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "动作状态机为空");
			}

			if (name == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "动作状态机动作名凹槽为空");
			}

			// Only null is rejected here; an empty string still reaches SetTrigger.
			string Name = name.Run(ubb);

			if(Name == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "动作状态机动作名为空");
			}

			comp.SetTrigger(Name);
			return false;
		}
	}
}
