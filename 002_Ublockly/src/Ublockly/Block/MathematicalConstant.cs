/*
 * Value block that returns a Unity math constant chosen from a dropdown: PI, Rad2Deg (180/π, about
 * 57.2958) or Deg2Rad (π/180, about 0.01745).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame, Category = "Operations",
        BlockOrder = 25, PreviousConnection = null, nextStatement = null)]
    public class MathematicalConstant : InputValue<float>
    {
        [SerializeField, BlockField("O", order: 1, Control = BlockFieldAttribute.InputFieldControl.DropDownMenu)]
        public string o;

        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            // A new dictionary is built on each call and is offered for any field name; its keys
            // are the strings the switch below matches.
            return new Dictionary<string, string>
            {
                { "PI", "PI" },
                { "Rad2Deg", "Rad2Deg" },
                { "Deg2Rad", "Deg2Rad" },
            };
        }

        public override float RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            switch (o)
            {
                case "PI":
                    return Mathf.PI;
                case "Rad2Deg":
                    return Mathf.Rad2Deg;
                case "Deg2Rad":
                    return Mathf.Deg2Rad;
                // An unset or unknown choice yields 0.
                default:
                    return 0;
            }
        }
    }
}
