/*
 * Reports a camera's orthographic size as the float value of a block.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.EveryFrame,BlockOrder =3,PreviousConnection =null,nextStatement =null, Category = "Scene", env = BlockAttribute.ExecuteEnvironment.GameRunning)]
	public class GetOrthographicSize : InputValue<float>
	{
		[SerializeField, BlockField("CAMERA", 1)]
		public InputValue<Camera> cam = null;

		public GetOrthographicSize() : base() { }

		public override float RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			Camera c;
			// Camera lookup falls back in order: the connected CAMERA input, then a Camera on the
			// running object o, then Camera.main.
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

			// A connected input can also yield null, so this check covers every path and raises a
			// warning rather than an error.
			if (c == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "无法获取摄像机");
			}

			return c.orthographicSize;
		}
		
	}
}
