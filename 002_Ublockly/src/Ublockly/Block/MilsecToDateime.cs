/*
 * Date block that parses a millisecond count from its string input and builds a DateTime from it.
 * The count is measured in DateTime ticks, so it is the counterpart of CurrentMilsec. The input
 * defaults to an InputString shadow block.
 */
using UnityEngine;
using System;
namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Date",
        PreviousConnection = null, nextStatement = null
        , env = BlockAttribute.ExecuteEnvironment.Work, ShowdowBlocksXML = "<value name=\"A\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    [System.Serializable]
    public class MilsecToDateime : InputValue<DateTime>
    {
        [SerializeField, BlockField("A", 1)]
        public InputValue<string> A;

        public MilsecToDateime() { }

        public override DateTime RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            if (A == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "输入毫秒时间有误");
            }
            String msec = A.Run(ubb);
            // Convert.ToInt64 throws FormatException for non-numeric text and OverflowException
            // for numbers beyond Int64. A null string converts to 0.
            Int64 millisec = Convert.ToInt64(msec);
            // Negative counts would make the DateTime constructor throw, so they are rejected up
            // front with a block error.
            if(millisec < 0)
            {
                throw new UBlockExecuteErrorException(ubb, this, "输入毫秒时间有误");
            }
            // This reverses CurrentMilsec's division into milliseconds. "63800000000000" becomes
            // 638000000000000000 ticks, but the four digits dropped by that division stay zero.
            Int64 s = millisec * TimeSpan.TicksPerMillisecond;
            // The DateTime constructor throws ArgumentOutOfRangeException when the ticks exceed
            // DateTime.MaxValue.Ticks.
            return new DateTime(s);
        }
    }
}
