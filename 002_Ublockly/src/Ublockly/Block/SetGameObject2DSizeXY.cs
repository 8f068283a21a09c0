/*
 * Command block that sets one dimension of a UI object's RectTransform sizeDelta and keeps the
 * other. The dropdown field valuename, filled from GetDropdownMenu, chooses "x" or "y". The number
 * slot supplies the new size. The GameObject comes from its own slot and is checked before use.
 */
using System;
using System.Collections.Generic;
using Ublockly;
using Ublockly.Controller;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.scene, Category = "UI", env = BlockAttribute.ExecuteEnvironment.InScene, BlockOrder = 6, ShowdowBlocksXML = "<value name=\"gameObject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value><value name=\"value\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>")]
    public class SetGameObject2DSizeXY : Ublockly.Command
    {
        [UnityEngine.SerializeField]
        [BlockField("gameObject", 1)]
        public InputValue<GameObject> gameObject;
        [UnityEngine.SerializeField]
        [BlockField("value", 2)]
        public InputValue<float> value;
        /// <summary>
        /// Holds a dropdown key, either "x" or "y"; RunInternal switches on it.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("O", 3, Control = BlockFieldAttribute.InputFieldControl.DROPDOWN)]
        public string valuename;

        public SetGameObject2DSizeXY()
        {

        }

        /// <summary>
        /// Returns the same two entries whatever fieldName or logic is given. The keys must match
        /// the case labels in RunInternal.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("x", "x(宽)");
            dic.Add("y", "y(高)");

            return dic;
        }

        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // An empty number slot gives a size of 1, not 0. The value is read before the
            // GameObject checks, so it is evaluated even when those checks then throw.
            float _value = value == null ? 1 : value.Run(ubb);
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject gb = gameObject.Run(ubb);

            if (gb == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");
            }
            // The target is expected to carry a RectTransform, as UI elements do.
            RectTransform rectt = gb.GetComponent<RectTransform>();

            // Example: with valuename "x" and a value of 120, a sizeDelta of (50, 30) becomes
            // (120, 30). Any other valuename, including null, reaches the default case and leaves
            // the size unchanged.
            switch (valuename)
            {
                case "x":
                    rectt.sizeDelta = new Vector2(_value, rectt.sizeDelta.y);
                    break;
                case "y":
                    rectt.sizeDelta = new Vector2(rectt.sizeDelta.x, _value);
                    break;
                default:
                    break;
            }
            return false;
        }

    }
}
