/*
 * Command block that changes one axis of a game object's local scale and keeps the other two. The
 * dropdown field "O" offers x, y and z, and the chosen key is stored in valuename to pick the axis
 * at run time. The float input supplies the new value and is 0 when empty. The float is evaluated
 * before the object checks, each of which raises an error exception.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 6, Category = "GameObject/GameObjectSize", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"" + Ublockly.ToolboxItems.GameObject.GameObject + "\"></shadow></value>" +
                                                                                                                    "<value name=\"value\"><shadow type = \"" + Ublockly.ToolboxItems.Math.Number + "\"><field name = \"VALUE\">0</field></shadow></value>")]
    public class SetGameObjectScaleXYZ : Command
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        [SerializeField, BlockField("value", 2)]
        public InputValue<float> value;
        [SerializeField, BlockField("O", 3, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
        public string valuename;
        /// <summary>
        /// Builds a new dictionary on each call, with each key equal to its value, so the stored
        /// selection is exactly "x", "y" or "z". fieldName and logic are not consulted.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> menu = new Dictionary<string, string>();
            menu.Add("x", "x");
            menu.Add("y", "y");
            menu.Add("z", "z");
            return menu;
        }

        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            float _value = value == null ? 0 : value.Run(ubb);
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            // The current components are read first so the untouched axes can be copied back. For
            // example, scale (2, 3, 4) with "y" and value 5 becomes (2, 5, 4).
            float _x = go.transform.localScale.x;
            float _y = go.transform.localScale.y;
            float _z = go.transform.localScale.z;
            switch (valuename)
            {
                case "x":
                    go.transform.localScale = new Vector3(_value, _y, _z);
                    break;
                case "y":
                    go.transform.localScale = new Vector3(_x, _value, _z);
                    break;
                case "z":
                    go.transform.localScale = new Vector3(_x, _y, _value);
                    break;
                // Any other string, or null, leaves the scale unchanged.
                default:
                    return false;
            }
            return false;
        }
    }
}
