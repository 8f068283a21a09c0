/*
 * Date block that extracts one component of the DateTime from input A, chosen by the dropdown key
 * in B. The integer component is returned as a float so it can feed numeric blocks.
 * GetDropdownMenu supplies the keys, and RunInternal matches them case-sensitively, so "year"
 * instead of "Year" would return 0. A missing input raises a block error.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Date", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Work, ShowdowBlocksXML = "<value name=\"A\"><shadow type = \"Ublockly.Block.DateInput\"><field name = \"VALUE\"></field></shadow></value>")]
	[System.Serializable]
    public class GetDateByField : InputValue<float>
    {
        [SerializeField]
        [BlockFieldAttribute("A", 1)]
        public InputValue<System.DateTime> A;
        [SerializeField]
        [BlockFieldAttribute("B", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string B;

        public GetDateByField() { }

        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (A == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定时间");
            }
            System.DateTime value = A.Run(ubb);
            // res starts at 0, so an unset or unknown B returns 0, which is not a valid value for
            // Month or Day.
            int res = 0;
            switch (B)
            {
                // The DateTime properties have these ranges: Month 1–12, Day 1–31, Hour 0–23,
                // Minute and Second 0–59, Millisecond 0–999. For example, a time of 15:07:09.250
                // gives 15 for "Hour" and 250 for "Millisecond".
                case "Year":
                    res = value.Year;
                    break;

                case "Month":
                    res = value.Month;
                    break;

                case "Day":
                    res = value.Day;
                    break;

                case "Hour":
                    res = value.Hour;
                    break;

                case "Minute":
                    res = value.Minute;
                    break;

                case "Second":
                    res = value.Second;
                    break;

                case "Millisecond":
                    res = value.Millisecond;
                    break;
                    
                default:
                    break;
            }
            return res;
        }

        /// <summary>
        /// Each key must equal a case label in RunInternal. The values are Chinese display labels.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> res = new Dictionary<string, string>();
            res.Add("Year", "年");
            res.Add("Month", "月");
            res.Add("Day", "日");
            res.Add("Hour", "时");
            res.Add("Minute", "分");
            res.Add("Second", "秒");
            res.Add("Millisecond", "毫秒");
            return res;
        }
    }
}
