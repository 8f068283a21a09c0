/*
 * Command block that sets a chosen GameObject's world rotation outright to the quaternion from its
 * rotate input. The rotation is evaluated before the object. An empty rotate slot falls back to
 * Quaternion.identity, and an empty or null object throws UBlockExecuteErrorException.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// rotation旋转
    /// </summary>
    [Serializable]
    [Block(new[] { BlockAttribute.CrossFrameType.LuaScript }, BlockOrder = 5, Category = "GameObject/GameObjectRotate", env = BlockAttribute.ExecuteEnvironment.Common, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>")]
    public class GameObjectRotation : Command
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject = null;
        [SerializeField]
        [BlockField("rotate", 2)]
        public InputValue<Quaternion> rotate = null;
        public GameObjectRotation()
        {
        }
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // With no rotate slot the object is reset to identity, so it ends up aligned with the
            // world axes rather than left unchanged.
            Quaternion curQua = (rotate == null) ? Quaternion.identity : rotate.Run(ubb);
            if (gameobject == null)
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            GameObject curObj = gameobject.Run(ubb);
            if (curObj == null)
                throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");

            // Assigns the world rotation, replacing whatever rotation the object had instead of
            // adding to it.
            curObj.transform.rotation = curQua;

            return false;
        }
    }
}
