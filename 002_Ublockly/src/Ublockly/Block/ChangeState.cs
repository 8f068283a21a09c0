/*
 * Switches the running behaviour to another state, identified by a serial number chosen in a
 * dropdown whose entries are built from the states of the current logic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both,
        BlockOrder = 1,
        Category = "Cal",
        nextStatement = null)]
    public class ChangeState : Command
    {

        [SerializeField]
        [BlockField("STATE", 1, Control = BlockFieldAttribute.InputFieldControl.DropdownField, Dynamic = true)]
        public string stateSN;

        /// <summary>
        /// The parameterless form starts with an empty state number until the dropdown sets one.
        /// </summary>
        public ChangeState() : this(string.Empty) { }

        public ChangeState(string sn)
        {
            stateSN = sn;
        }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            ubb.ChangeState(stateSN);
            // Returning true, unlike most commands here, makes an enclosing If or ForLoop return
            // true as well instead of running its remaining commands.
            return true;
        }

        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            if ("STATE".Equals(fieldName, StringComparison.Ordinal))
            {
                Dictionary<string, string> map = new Dictionary<string, string>();
                if (logic != null)
                {
                    foreach (State state in logic.GetAllState())
                    {
                        // Keys are state numbers and values are display names; Dictionary.Add
                        // throws if two states share a number. A null logic yields an empty map.
                        map.Add(state.GetSN(), state.name);
                    }
                }
                return map;
            }

            Debug.LogError(fieldName);
            Debug.LogError(fieldName.Length);
            Debug.LogError(fieldName.Equals("STATE"));
            Debug.LogError("STATE".Length);

            return null;
        }
    }
}
