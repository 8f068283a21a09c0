/*
 * Dropdown block that returns one of six unit vectors along Unity's axes, selected by a string
 * key.
 */
using System.Collections.Generic;
using UnityEngine;
using Ublockly.Block;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        Category = "Operations", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class InputVector3Direction : InputValue<Vector3>
    {
        [SerializeField]
        [BlockField("dir", 1, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
        public string dir;

        public InputVector3Direction()
        {
        }

        /// <summary>
        /// Each key must match a case in RunInternal exactly, including "forword", so renaming a
        /// key here means changing its case as well; the values are the labels shown on the block.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("forword", "前");
            result.Add("back", "后");
            result.Add("left", "左");
            result.Add("right", "右");
            result.Add("up", "上");
            result.Add("down", "下");
            return result;
        }

        public override Vector3 RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            switch (dir)
            {
                // "forword" maps to Vector3.forward, which is (0, 0, 1); the other five keys
                // likewise map to unit vectors along their matching axes.
                case "forword":
                    return Vector3.forward;
                case "back":
                    return Vector3.back;
                case "left":
                    return Vector3.left;
                case "right":
                    return Vector3.right;
                case "up":
                    return Vector3.up;
                case "down":
                    return Vector3.down;
                // An unset or unrecognised selection, such as a null field on a fresh block,
                // returns Vector3.zero rather than a direction.
                default:
                    return Vector3.zero;
            }
        }
    }
}
