/*
 * Dropdown block that picks a coordinate space and reports it as a bool: true for self space and
 * false for world space.
 */
using System.Collections.Generic;
using UnityEngine;
using Ublockly.Block;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        Category = "", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ROS)]
    public class InputCoordinateSystem : InputValue<bool>
    {
        [SerializeField]
        [BlockField("coordinate", 1, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
        public string coordinate;

        public InputCoordinateSystem()
        {
        }

        /// <summary>
        /// Both keys are the exact strings RunInternal switches on; the values are the labels shown
        /// on the block.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("self", "自身");
            result.Add("world", "世界");
            return result;
        }

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            switch (coordinate)
            { 
            case "self":return true;
            case "world": return false;
            // An unset or unknown selection, including a null field on a fresh block, falls back
            // to false, the same result as world.
            default:return false;
            }
        }
    }
}
