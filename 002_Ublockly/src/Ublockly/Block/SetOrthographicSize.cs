/*
 * Command block that sets a camera's orthographic size, finding the camera the same way
 * GetOrthographicSize does: the connected input, then a Camera on o, then Camera.main.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.EveryFrame,BlockOrder =3, Category = "Scene", env = BlockAttribute.ExecuteEnvironment.GameRunning, ShowdowBlocksXML = "<value name=\"SIZE\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>")]
	public class SetOrthographicSize : Command
	{
		[SerializeField, BlockField("CAMERA", 1)]
		public InputValue<Camera> cam = null;

		[SerializeField, BlockField("SIZE", 2)]
		public InputValue<float> size = null;

		public SetOrthographicSize() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			Camera c;
			if (cam == null)
			{
				c = o.GetComponent<Camera>();
				if (c == null)
				{
					c = Camera.main;
				}
			}
			else
			{
				c = cam.Run(ubb);
			}

			// A null from any of these paths raises a warning exception.
			if (c == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "无法获取摄像机");
			}

			// An unconnected SIZE writes back the current size, so the size stays unchanged.
			float s = size == null ? c.orthographicSize : size.Run(ubb);

			c.orthographicSize = s;
			return false;
		}
		
	}
}
