/*
 * Command that plays a named clip on the legacy Animation component of the object the block runs
 * on, passed in as o, rather than on an object from an input.
 */
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 播放动画
	/// </summary>
	[System.Serializable]
	[BlockAttribute(BlockAttribute.CrossFrameType.Both,ShowdowBlocksXML = "<value name=\"name\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>",
		env = BlockAttribute.ExecuteEnvironment.Safe,Category = "GameObject/Animation",BlockOrder = 1)]
	public class PlayAnimation : Command
	{
		/// <summary>
		/// 动作名
		/// </summary>
		[SerializeField, BlockField("name", 1)]
		public InputValue<string> name;

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // An empty slot and a null name raise the same warning; an empty string is passed on
            // to Play unchanged.
            if (name == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "动作名为空");
            }
            string animationName = name.Run(ubb);
            if (animationName == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "动作名为空");
            }
            o.GetComponent<Animation>().Play(animationName);
            return false;
		}
	}
}
