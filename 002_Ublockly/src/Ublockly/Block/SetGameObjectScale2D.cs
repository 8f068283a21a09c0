/*
 * Command block that sets a game object's local scale from a two-component vector; shadow XML
 * defaults the object input to SelfGameObject and the vector to x 0, y 0.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/2DGameObjectSize", BlockOrder = 6, env = BlockAttribute.ExecuteEnvironment.Game, ShowdowBlocksXML =
    "<value name=\"gameobject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"></shadow></value>" +
    "<value name=\"vector2\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
    "<shadow type=\"Ublockly.Block.InputVector2\">" +
    "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>"
    + "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class SetGameObjectScale2D : Command
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        [SerializeField]
        [BlockField("vector2", 2)]
        public InputValue<Vector2> scale;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // The scale input is evaluated before the object is checked, so it still runs when the
            // object check then throws; without an input the scale is zero.
            Vector2 vector2 = (scale == null) ? Vector2.zero : scale.Run(ubb);
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = this.gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            // Casting to Vector3 fills z with 0, so (2, 3) becomes a local scale of (2, 3, 0).
            go.transform.localScale = (Vector3)vector2;
            return false;
        }
    }
}
