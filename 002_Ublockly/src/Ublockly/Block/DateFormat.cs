/*
 * Date block that turns the DateTime from its A input into a string, using a 12-hour or 24-hour
 * layout picked in dropdown B. With no recognised choice, it falls back to DateTime.ToString(),
 * which uses the current culture's default format. A missing input raises a block error.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Date", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Work, ShowdowBlocksXML = "<value name=\"A\"><shadow type = \"Ublockly.Block.DateInput\"><field name = \"VALUE\"></field></shadow></value>")]
	[System.Serializable]
    public class DateFormat : InputValue<string>
    {
        [SerializeField]
        [BlockFieldAttribute("A", 1)]
        public InputValue<System.DateTime> A;
        [SerializeField]
        [BlockFieldAttribute("B", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string B;

        public DateFormat() { }

        public override string RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (A == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未指定时间");
            }
            System.DateTime value = A.Run(ubb);
            string res= value.ToString();
            switch (B)
            {
                case "12": 
                    // "hh" gives the hour from 01 to 12 and prints no AM/PM marker. For example,
                    // 15:30:05 becomes 03:30:05, while "24" below gives 15:30:05.
                    res = value.ToString("yyyy-MM-dd hh:mm:ss");
                    break;

                case "24":
                    res = value.ToString("yyyy-MM-dd HH:mm:ss");
                    break;

                default:
                    break;
            }
            return res;
        }

        /// <summary>
        /// Keys "12" and "24" are what B stores and what the switch in RunInternal matches. The
        /// values are Chinese display labels.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> res = new Dictionary<string, string>();
            res.Add("12", "12小时制");
            res.Add("24", "24小时制");
            return res;
        }
    }
}
