/*
 * Value block with two dropdown fields, a key name and a key state. When run it parses the name
 * into a KeyCode and asks Input.GetKey, GetKeyDown or GetKeyUp depending on the state. The menu
 * entries come from InputUtil's shared tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame,
        Category = "VirtualInput", 
        BlockOrder = 1,
        PreviousConnection = null, nextStatement =null,
        env = BlockAttribute.ExecuteEnvironment.Action
        )]
    public class KeyBoardInput: InputValue<bool>
    {
        [SerializeField, BlockField("KEY", order: 1, Control = BlockFieldAttribute.InputFieldControl.DropDownMenu)]
        public string k;
        
        [SerializeField, BlockField("STATE", order: 2, Control = BlockFieldAttribute.InputFieldControl.DropDownMenu)]
        public string s;
        

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            bool res = false;
            // A state other than Held, Down or Up, including null, leaves the result false without
            // parsing the key name.
            switch (s)
            {
                case "Held":
                    // Enum.Parse ignores case here, so "space" and "Space" both work. A null,
                    // empty or unknown key name throws.
                    res = Input.GetKey((KeyCode)Enum.Parse(typeof(KeyCode), k, true));
                    break;
                case "Down":
                    res = Input.GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), k, true));
                    break;
                case "Up":
                    res = Input.GetKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), k, true));
                    break;
            }
            return res;
        }

        /// <summary>
        /// Returns the same shared dictionary instances to every caller; an unknown field name gets
        /// null.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            if ("KEY".Equals(fieldName))
            {
                return InputUtil.KeyBoardMap;
            }else if ("STATE".Equals(fieldName))
            {
                return InputUtil.KeyStateMap;
            }
            return null;
        }
    }
}
