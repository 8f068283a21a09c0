/*
 * Date block that measures the time from C to A, expressed in a unit chosen from a dropdown. The B
 * field holds one of the keys returned by GetDropdownMenu, and RunInternal switches on that same
 * key. Both date inputs default to DateInput shadow blocks in the editor. The result is a
 * fractional float, so 36 hours in "day" gives 1.5.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Date",
         BlockOrder = 2, PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"A\"><shadow type = \"Ublockly.Block.DateInput\"><field name = \"VALUE\"></field></shadow></value><value name=\"C\"><shadow type = \"Ublockly.Block.DateInput\"><field name = \"VALUE\"></field></shadow></value>")]
	[System.Serializable]
    public class DateArithmetic : InputValue<float>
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

        public DateArithmetic() {
        }

        /// <summary>
        /// The keys here must match the case labels in RunInternal exactly, because B stores the
        /// chosen key. The values are Chinese display labels.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> res = new Dictionary<string, string>();
            res.Add("year", "年");
            res.Add("month", "月");
            res.Add("day", "天");
            res.Add("hour", "小时");
            res.Add("minute", "分钟");
            res.Add("second", "秒");
            res.Add("milliseconds", "毫秒");
            return res;
        }

        public override float RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            if (A == null|| C==null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定时间");
            }

            System.DateTime a = A.Run(ubb);
            System.DateTime c = C.Run(ubb);
            // The span is A minus C, so the result is positive when A is later and negative when A
            // is earlier.
            System.TimeSpan s = a - c;
            double res;
            switch (B)
            {
                case "year":
                    // Years use a fixed 365 days and ignore leap years. For example, 730 days
                    // gives 2.0.
                    res = s.TotalDays / 365;
                    break;

                case "month":
                    // Months use a fixed 30 days, so a 45-day span gives 1.5.
                    res = s.TotalDays / 30;
                    break;

                case "day":
                    res = s.TotalDays;
                    break;

                case "hour":
                    res = s.TotalHours;
                    break;

                case "minute":
                    res = s.TotalMinutes;
                    break;

                case "second":
                    res = s.TotalSeconds;
                    break;

                case "milliseconds":
                    res = s.TotalMilliseconds;
                    break;
                    
                // An empty or unrecognised B yields 0 rather than an error.
                default:
                    res = 0;
                    break;
            }
            // The double is narrowed to float, so very large millisecond counts lose low digits.
            return (float)res;
        }
    }
}
