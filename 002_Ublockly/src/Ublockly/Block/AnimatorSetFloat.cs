/*
 * Sets a float parameter on a GameObject's Animator from three block inputs: the target object,
 * the parameter name and the value. RunInternal resolves each input with Run(ubb) in a fixed
 * order. It stops at the first missing piece by throwing a block exception tied to ubb and this
 * block. An empty object slot or a null object raises an error, while a missing Animator or name
 * raises a warning.
 */
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 动作状态机float类型参数设定
	/// </summary>
	[System.Serializable]
	[BlockAttribute(BlockAttribute.CrossFrameType.Both,ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)" +
                    "<value name=\"name\"><shadow  type = \"Ublockly.Block.InputString\" ><field name = \"VALUE\" ></field></shadow></value>" +
                    "<value name=\"value\"><shadow  type = \"Ublockly.Block.InputNumber\" ></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Safe,Category = "GameObject/Animation",BlockOrder = 5)]
	public class AnimatorSetFloat : Command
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
		/// <summary>
		/// 动作状态机参数值
		/// </summary>
		[SerializeField, BlockField("value", 3)]
		public InputValue<float> value;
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

			Animator comp = gameObject.GetComponent<Animator>();
			if (comp == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "动作状态机为空");
			}
			if (name == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "动作状态机动作名凹槽为空");
			}
			// Only null is rejected below; an empty string still reaches SetFloat.
			string Name = name.Run(ubb);
			if (Name == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "动作状态机动作名为空");
			}
			// The value input is evaluated last, only once every check above has passed; an empty
			// value slot sets the parameter to 0 instead of failing.
			float ValueFloat = value == null ? 0 : value.Run(ubb);
			comp.SetFloat(Name, ValueFloat);
			return false;
		}
	}
}
