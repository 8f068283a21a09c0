/*
 * Command block that loads a scene by the name taken from its connected string input, through
 * SceneManager.LoadScene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ublockly.Block
{
	[Serializable]
	[Block(BlockAttribute.CrossFrameType.EveryFrame, Category = "Scene", env = BlockAttribute.ExecuteEnvironment.GameRunning, 
	ShowdowBlocksXML = "<value name=\"sceneName\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>" )]
	public class LoadScene : Command
	{
		[SerializeField, BlockField("sceneName", 1)]
		public InputValue<string> sceneName = null;

		public LoadScene() : base() { }

		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// An unconnected slot throws a plain Exception rather than a block exception type.
			if(sceneName == null)
            {
				throw new Exception("场景名凹槽为空");
			}
			string name = sceneName.Run(ubb);
			// With no mode argument this loads in single mode, which replaces the open scenes.
			SceneManager.LoadScene(name);
			return false;
		}
		
	}
}
