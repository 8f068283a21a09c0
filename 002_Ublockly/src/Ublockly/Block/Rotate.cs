/*
 * Command block that rotates the GameObject passed to RunInternal by Euler angles, about either
 * its own axes or the world axes. It has no object input. Empty angle and space slots default to
 * zero degrees and self space.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	/// <summary>
	/// 进行旋转
	/// </summary>
	[Serializable]
	[Block(new[]{BlockAttribute.CrossFrameType.LuaScript}, BlockOrder = 4, Category = "GameObject/GameObjectRotate", env = BlockAttribute.ExecuteEnvironment.Common, ShowdowBlocksXML = "<value name=\"LOCAL\"><shadow type=\"Ublockly.Block.InputCoordinateSystem\"></shadow></value>" + "<value name=\"EULER\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" + "<shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" + "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" + "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
	public class Rotate : Command
	{
		[SerializeField]
		[BlockField("LOCAL", 1)]
		public InputValue<bool> local = null;
		[SerializeField]
		[BlockField("EULER", 2)]
		public InputValue<Vector3> euler = null;
		public Rotate()
		{
		}
		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			Vector3 curEuler = (euler == null) ? Vector3.zero : euler.Run(ubb);
			Boolean curLocal = (local == null) ? true : local.Run(ubb);
			// Transform.Rotate adds the angles to the current rotation, applied as Z, then X, then
			// Y. E.g. (0,90,0) in Self space turns the object a quarter turn about its own up axis
			// each time the block runs.
			o.transform.Rotate(curEuler, (curLocal) ? Space.Self : Space.World);
			return false;
		}
	}
}
