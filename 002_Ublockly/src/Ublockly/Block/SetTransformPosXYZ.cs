/*
 * Command block that overwrites one world-position component of a chosen GameObject, picked from a
 * dropdown of x, y and z. GetDropdownMenu supplies those choices, and RunInternal switches on the
 * stored valuename to decide which component to replace.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 设置三维变换中位置的分量值
	/// </summary>
	[Serializable]
	[Block(new[]{BlockAttribute.CrossFrameType.LuaScript}, BlockOrder = 10, Category = "GameObject/GameObjectMove", env = BlockAttribute.ExecuteEnvironment.Common, ShowdowBlocksXML = "<value name=\"gameObject\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>" + "<value name=\"value\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>")]
	public class SetTransformPosXYZ : Command
	{
		[SerializeField]
		[BlockField("gameObject", 1)]
		public InputValue<GameObject> gameObject = null;
		[SerializeField]
		[BlockField("value", 2)]
		public InputValue<float> value = null;
		// Holds the dropdown choice; only the keys offered by GetDropdownMenu match a case in
		// RunInternal.
		[SerializeField]
		[BlockField("O", 3, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
		public string valuename;
		public SetTransformPosXYZ()
		{
		}
		// Returns the same three entries whatever fieldName and logic are, each mapping a label to
		// an identical stored value.
		public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
		{
			Dictionary<string, string> a = new Dictionary<string, string>();
			a.Add("x", "x");
			a.Add("y", "y");
			a.Add("z", "z");

			return a;
		}
		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// The value is read before the object checks, and an empty slot writes 0 into the
			// chosen axis.
			float curValue = (value == null) ? 0f : value.Run(ubb);
			// A missing or null object throws a plain Exception here, not
			// UBlockExecuteErrorException.
			if (gameObject == null)
				throw new Exception("要修改的游戏对象块未拖入");
			GameObject obj = gameObject.Run(ubb);
			if (obj == null)
				throw new Exception("找不到要修改的游戏对象");

			// Vector3 is a struct, so pos is a copy; the changed component only takes effect when
			// pos is assigned back below.
			Vector3 pos = obj.transform.position;
			// E.g. valuename "x" with value 3 turns position (1,2,5) into (3,2,5).
			switch (valuename)
			{
				case "x":
					pos.x = curValue;
					break;
				case "y":
					pos.y = curValue;
					break;
				case "z":
					pos.z = curValue;
					break;
				// Any other valuename, including null, returns before the write-back, so the
				// object stays where it is.
				default:
					return false;
			}
			obj.transform.position = pos;
			return false;
		}
	}
}
