/*
 * Judge block that compares two numbers using an operator chosen from a dropdown and returns the
 * result. Both sides are evaluated before the operator is checked, and the shadow XML seeds A and
 * B with number blocks holding 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        BackGroundColor = 225, BlockOrder = 1,
        PreviousConnection = null, nextStatement = null,
        Category = "Operations/judge",
        ShowdowBlocksXML = "<value name=\"A\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>" +
        "<value name=\"B\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>")]
    public class JudgeMathematical : InputValue<bool>
    {
        [SerializeField]
        [BlockField("A", 1)]
        public InputValue<float> a;
        /// <summary>
        /// Holds the operator key chosen from GetDropdownMenu; RunInternal matches this key
        /// exactly.
        /// </summary>
        [SerializeField]
        [BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
        public string o;
        [SerializeField]
        [BlockField("B", 3)]
        public InputValue<float> b;

        public JudgeMathematical()
        {
        }

        /// <summary>
        /// Each key and its label are the same symbol, and each key must match a case in
        /// RunInternal's switch.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("=", "=");
            result.Add("!=", "!=");
            result.Add(">", ">");
            result.Add(">=", ">=");
            result.Add("<", "<");
            result.Add("<=", "<=");
            return result;
        }

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // Missing operands become 0, so with only A set to 5 and operator >, the test is 5 >
            // 0, which gives true.
            float pa = a == null ? 0 : a.Run(ubb);
            float pb = b == null ? 0 : b.Run(ubb);
            switch (o)
            {
                case "=":
                    // Exact float comparison with no tolerance.
                    return pa == pb;
                case "!=":
                    return pa != pb;
                case ">":
                    return pa > pb;
                case ">=":
                    return pa >= pb;
                case "<":
                    return pa < pb;
                case "<=":
                    return pa <= pb;
            }
            // An unset or unknown operator returns false.
            return false;
        }
    }
}
