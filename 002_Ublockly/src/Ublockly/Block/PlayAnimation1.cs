/*
 * Plays a named clip on the legacy Animation component of a GameObject taken from an input, which
 * the XML defaults to SelfGameObject. A missing slot or object raises an error, while a missing
 * name raises a warning.
 */
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 播放动画
	/// </summary>
	[System.Serializable]
	[BlockAttribute(BlockAttribute.CrossFrameType.Both,ShowdowBlocksXML = "<value name=\"gameobject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"></shadow></value>" +
					"<value name=\"name\"><shadow  type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>",
		env = BlockAttribute.ExecuteEnvironment.Safe,Category = "GameObject/Animation",BlockOrder = 10)]
	public class PlayAnimation1 : Command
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
            if (name == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "动作名为空");
            }
            string animationName = name.Run(ubb);
            if (animationName == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "动作名为空");
            }
            // Play receives the name as given; because the object is resolved before the name, an
            // object error is reported first when both are missing.
            comp.GetComponent<Animation>().Play(animationName);
			return false;
		}
	}
}
