/*
 * Command block that moves a game object to a new position among its siblings in the hierarchy.
 * The "number" input counts from one, and its shadow XML starts it at 1. The code converts it to
 * Unity's zero-based sibling index. The number is evaluated before the object slot is checked, and
 * each failure raises an error exception.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 80, Category = "GameObject", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"" + Ublockly.ToolboxItems.GameObject.GameObject + "\"></shadow></value>" +
                                                                                                                                          "<value name=\"number\"><shadow type = \"" + Ublockly.ToolboxItems.Math.Number + "\" >" +
                                                                                                                                          "<field name = \"VALUE\">1</field>" +
                                                                                                                                          "</shadow>" +
                                                                                                                                          "</value>")]
    public class SetGameObjectIndex : Command
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        [SerializeField, BlockField("number", 2)]
        public InputValue<float> number;

        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            float _number = number == null ? 0 : number.Run(ubb);
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this,"游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");

            }

            // The cast truncates before the subtraction. An input of 1 gives index 0, the first
            // child, and 3.7 gives 3 - 1 = 2, the third child. An empty number input yields 0, so
            // the index passed is -1.
            go.transform.SetSiblingIndex((int)_number - 1);
            return false;
        }
    }
}
