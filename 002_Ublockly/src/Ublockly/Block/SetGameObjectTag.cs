/*
 * Command block that sets the tag of the GameObject from the gameobj slot to the string from the
 * tag slot. Unlike most blocks here, its checks throw a plain Exception rather than
 * UBlockExecuteErrorException.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.scene, Category = "GameObject", env = BlockAttribute.ExecuteEnvironment.InScene, BlockOrder =30, ShowdowBlocksXML = "<value name=\"gameobj\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value><value name=\"tag\"><shadow  type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class SetGameObjectTag : Ublockly.Command
    {
        [UnityEngine.SerializeField][BlockField("gameobj", 1)]
        public InputValue <GameObject> gameobj;
        [UnityEngine.SerializeField][BlockField("tag", 2)]
        public InputValue <string> tag;
        public SetGameObjectTag()
        {
            
        }

        public override bool RunInternal (UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            if (gameobj==null)
            {
                throw new Exception("游戏对象未放入块");
            }

            // An empty tag slot yields an empty string. The tag is evaluated between the slot
            // check and the null check on the object.
            String _tag = tag==null?String.Empty : tag.Run(ubb);

            GameObject _gameobj = gameobj.Run(ubb);
            if(_gameobj==null)
            {
                throw new Exception("找不到游戏对象");
            }

            // The tag must be one defined in the project's tag settings.
            _gameobj.tag = _tag;
            return false;

        }
        
    }
}
