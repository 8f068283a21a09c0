/*
 * Boolean reporter block that tells whether a game object's own active flag is set, with its
 * object input preset to a SelfGameObject block by shadow XML.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/3DGameObjectAttr", BlockOrder = 150, nextStatement = null, PreviousConnection = null, 
        env = BlockAttribute.ExecuteEnvironment.Game ,ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class GetGameObjectActive : InputValue<bool>
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = this.gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            // activeSelf reflects only this object's own flag, so it stays true even when an
            // inactive parent keeps the object inactive in the scene.
            return go.activeSelf;
        }
    }
}
