/*
 * Command block that activates or deactivates the game object from its "gameobject" input
 * according to the boolean "b" input. An empty boolean slot counts as false, so it deactivates the
 * object. Both failure cases throw plain System.Exception rather than the block exception types.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 1, Category = "GameObject", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"" + Ublockly.ToolboxItems.GameObject.GameObject + "\"></shadow></value><value name=\"b\"><shadow type = \"" + Ublockly.ToolboxItems.Logic.Boolean + "\"></shadow></value>")]
    public class SetGameObjectActive : Command
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        [SerializeField, BlockField("b", 2)]
        public InputValue<bool> value;

        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new System.Exception("游戏对象未放入块");
            }
            // The boolean is evaluated after the slot check but before the object input runs.
            bool _value = value == null ? false : value.Run(ubb);
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new System.Exception("找不到游戏对象");
            }
            go.SetActive(_value);

            return false;
        }
    }
}
