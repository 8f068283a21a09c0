/*
 * Command block that replaces the local scale of a game object with the Vector3 from its "vector3"
 * input. The shadow XML fills that input with a Vector3 block whose X, Y and Z number shadows are
 * 0, and an empty input also falls back to Vector3.zero. The scale is evaluated first, then the
 * object slot and the resolved object are checked, and each failure raises an error exception.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 6,Category = "GameObject/GameObjectSize", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"gameobject\">" +
                                                                                                                                          "<shadow type = \"" + Ublockly.ToolboxItems.GameObject.GameObject + "\"></shadow></value>" +
                                                                                                                                          "<value name=\"vector3\"><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\"></shadow><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\"><value name=\"X\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class SetGameObjectScale : Command
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        [SerializeField, BlockField("vector3", 2)]
        public InputValue<Vector3> scale;
        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            Vector3 _scale = scale == null ? Vector3.zero : scale.Run(ubb);
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go=gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            // localScale is relative to the parent, so the object's world size still depends on
            // the scales of its ancestors.
            go.transform.localScale = _scale;
            return false;
        }
    }
}
