/*
 * Date block that compares A against C with an operator chosen from a dropdown and returns a bool.
 * The operator keys listed by GetDropdownMenu are the same strings RunInternal switches on. Both
 * inputs default to DateInput shadow blocks. A missing input raises a block error.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Date",
         BlockOrder = 2, PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"A\"><shadow type = \"Ublockly.Block.DateInput\"><field name = \"VALUE\"></field></shadow></value><value name=\"C\"><shadow type = \"Ublockly.Block.DateInput\"><field name = \"VALUE\"></field></shadow></value>")]
	[System.Serializable]
    public class DateCompare : InputValue<bool>
    {
        [SerializeField]
        [BlockFieldAttribute("A", 1)]
        public InputValue<System.DateTime> A;
        [SerializeField]
        [BlockFieldAttribute("B", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string B;
        [SerializeField]
        [BlockFieldAttribute("C", 3)]
        public InputValue<System.DateTime> C;

	    public DateCompare()
	    {
	    }

	    public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
	    {
            if (A == null || C == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定时间");
            }

            System.DateTime a = A.Run(ubb);
            System.DateTime c = C.Run(ubb);
            // CompareTo yields -1, 0 or 1. For example, A at 10:00 and C at 09:00 gives 1, so ">"
            // and ">=" are true.
            int res = a.CompareTo(c);
            bool result = false;
            switch (B)
            {
                case "=":
                    result = (res == 0);
                    break;

                case "!=":
                    result = (res != 0);
                    break;

                case ">":
                    result = (res == 1);
                    break;

                case ">=":
                    // ">=" accepts equal or later, and "<=" at the matching case accepts equal or
                    // earlier.
                    result = (res == 0 || res == 1);
                    break;

                case "<":
                    result = (res == -1);
                    break;

                case "<=":
                    result = (res == 0 || res == -1);
                    break;

                // An unset or unknown operator leaves result false, so the block then answers
                // false for every pair of dates.
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Keys and display labels are identical, and each key must match one of the case labels
        /// above.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> res = new Dictionary<string, string>();
            res.Add("=", "=");
            res.Add("!=", "!=");
            res.Add(">", ">");
            res.Add(">=", ">=");
            res.Add("<", "<");
            res.Add("<=", "<=");
            return res;
        }
    }
}
