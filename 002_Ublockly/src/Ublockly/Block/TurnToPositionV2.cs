/*
 * Command block that turns a game object about z so that its +x direction faces a 2D world point;
 * shadow XML defaults the object to SelfGameObject and the point to (0, 0).
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/2DGameObjectRotate", BlockOrder = 30, env = BlockAttribute.ExecuteEnvironment.Game, ShowdowBlocksXML =
    "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>" +
    "<value name=\"position\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow>" +
    "<shadow type=\"Ublockly.Block.InputVector2\">" +
    "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
    "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class TurnToPositionV2 : Command
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;
        [SerializeField]
        [BlockField("position", 2)]
        public InputValue<Vector2> position;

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
            // When the object is valid but no position block is attached, the block returns
            // without changing the rotation.
            if (position == null)
            {
                return false;
            }
            // Widening to Vector3 gives the target z 0, and the Vector2 cast then drops any z in
            // the difference, so only the x-y offset sets the angle.
            Vector3 v = (Vector3)position.Run(ubb);
            Vector2 pos = (Vector2)(v - go.transform.position).normalized;

            // For an object at (1, 1) and a target at (1, 3) the direction is (0, 1) and the angle
            // 90 degrees; x and y rotation are reset to 0.
            float eluer = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
            go.transform.eulerAngles = new Vector3(0, 0, eluer);
            return false;
        }
    }

}
