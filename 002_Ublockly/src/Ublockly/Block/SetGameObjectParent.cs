/*
 * Command block that makes the GameObject from its slot a child of o, the object the block runs
 * on. Unlike SetGameObjectParentTo, the new parent is always o rather than a second slot. An empty
 * slot or a null result throws UBlockExecuteErrorException.
 */
using System;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.scene, Category = "", env = BlockAttribute.ExecuteEnvironment.InScene, BlockOrder = 1, ShowdowBlocksXML = "<value name=\"gameobj\"><shadow type=\"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class SetGameObjectParent : Ublockly.Command
    {
        [UnityEngine.SerializeField]
        [BlockField("gameobj", 1)]
        public InputValue<GameObject> gameobj;
        public SetGameObjectParent()
        {

        }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameobj==null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject _gameobj = gameobj.Run(ubb);
            if (_gameobj == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }

            // Assigning transform.parent keeps the child's world position, as SetParent(parent,
            // true) does.
            _gameobj.transform.parent = o.transform;
            return false;

        }
        

    }
}
