/*
 * Value block that returns the screen height in pixels, converting Screen.height from int to the
 * block's float output.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.EveryFrame, BlockOrder = 170, Category = "Screen", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.GameRunning)]
	public class GetScreenHeight : InputValue<float>
	{
		public GetScreenHeight() : base() { }

		public override float RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			return Screen.height;
		}
		
	}
}
