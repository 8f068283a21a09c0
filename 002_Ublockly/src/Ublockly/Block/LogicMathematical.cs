/*
 * Judge block that combines two boolean inputs with OR or AND, selected from a dropdown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        Category = "Operations/judge",
        PreviousConnection = null, nextStatement = null)]
    public class LogicMathematical : InputValue<bool>
    {
        [SerializeField]
        [BlockField("A", 1)]
        public InputValue<bool> a;
        [SerializeField]
        [BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
        public string o;
        [SerializeField]
        [BlockField("B", 3)]
        public InputValue<bool> b;

        public LogicMathematical()
        {
        }

        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            // Keys are the operator strings RunInternal switches on; the values are the labels
            // shown on the block.
            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("||", "或");
            result.Add("&&", "且");
            return result;
        }

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // Each connected input is evaluated before the operator is applied, so the second
            // block runs even when the first already decides the result; a missing input counts as
            // false.
            bool pa = a == null ? false : a.Run(ubb);
            bool pb = b == null ? false : b.Run(ubb);
            switch (o)
            {
                case "||":
                    return pa || pb;
                case "&&":
                    return pa && pb;
            }
            // An unset or unknown operator returns false whatever the inputs are.
            return false;
        }
    }
}
