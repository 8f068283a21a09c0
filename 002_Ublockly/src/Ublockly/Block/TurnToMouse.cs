/*
 * Command block that rotates a game object about z so that its +x direction points at the mouse
 * cursor in world space.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/2DGameObjectRotate", BlockOrder = 30, env = BlockAttribute.ExecuteEnvironment.Game, ShowdowBlocksXML =
    "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class TurnToMouse : Command
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = this.gameobject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            // Camera.main is used directly, so a camera tagged MainCamera must exist; the Vector2
            // cast drops the z part of the normalised offset.
            Vector2 pos = (Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition) - go.transform.position).normalized;
            // Atan2 gives radians between -π and π; a cursor up and to the left, offset (-1, 1),
            // gives 135 degrees.
            float eluer = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
            go.transform.eulerAngles = new Vector3(0, 0, eluer);
            return false;
        }
    }
}
