using System;
using UnityEngine;

namespace Ublockly.Block
{
    /*Load an object from a path in any Resources folder in your project.
      If there are multiple resources with the same name, 
      the first one encountered will be returned.
      Make sure that the file is in a folder strictly called
      "Resources". A folder called "Resources/subfolder", or called "resources", 
      will not work. Refer to the Special Folders documentation page 
      for more information.*/
    /// <summary>
    /// 从Resources加载逻辑并挂到Hierarchy上已有的物体上
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject", env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 110, 
        ShowdowBlocksXML = "<value name=\"gameobj\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class AddUBlocklyLogicToGameObject : Command
    {
        [SerializeField]
        [BlockField("gameobj", 1)]
        public InputValue<GameObject> gameobj;

        [SerializeField]
        [BlockField("logicFileName", 2)]
        public InputValue<string> LogicFileName;


        public AddUBlocklyLogicToGameObject() : base() { }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {

            // Both slots are checked before either input block runs.
            if (gameobj == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            if (LogicFileName == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "逻辑文件名未放入块");
            }

            GameObject target = gameobj.Run(ubb);
            if (target == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到游戏对象");
            }

            // Only a null name is caught here; a wrong path is caught by the load result below.
            string fileName = LogicFileName.Run(ubb);
            if (fileName == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到逻辑路径");
            }

            // The path is relative to a Resources folder and has no file extension. Unity returns
            // null when no Logic asset is at that path.
            Logic logicLoad = Resources.Load<Logic>(fileName);
            if (logicLoad == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到指定的逻辑");
            }

            // A new behaviour is added on each run, even if the same logic is already attached.
            DynamicUBlockBehaviour D = target.AddComponent<DynamicUBlockBehaviour>();
            // The logic is set before Enable so the behaviour starts with it.
            D.SetLogic(logicLoad);
            D.Enable();

            return false;
        }
    }
}
