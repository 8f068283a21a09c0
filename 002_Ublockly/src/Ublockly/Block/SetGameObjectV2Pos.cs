/*
 * Command block that places a game object at a 2D world position read from its vector input, with
 * the object input defaulting to a SelfGameObject shadow and the vector to (0, 0).
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/2DGameObjectMove", BlockOrder = 1, env = BlockAttribute.ExecuteEnvironment.Game, ShowdowBlocksXML =
    "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)" +
    "<value name=\"pos\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow>" +
    "<shadow type=\"Ublockly.Block.InputVector2\">" +
    "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
    "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class SetGameObjectV2Pos : Command
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;
        [SerializeField]
        [BlockField("pos", 2)]
        public InputValue<Vector2> pos;
        

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // The position is read first, falling back to the origin when no block is plugged in,
            // and only then is the object input checked.
            Vector2 postion = (pos == null) ? Vector2.zero : pos.Run(ubb);
            if (gameobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject a = this.gameobject.Run(ubb);
            if (a == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");
            }
            // Assigning a Vector2 to transform.position converts it with z set to 0, so an object
            // at z 5 moved to (1, 2) ends at (1, 2, 0).
            a.transform.position = postion;
            return false;
        }
    }

}
