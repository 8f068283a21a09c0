/*
 * Value block that returns DateTime.Now, the local date and time, each time it runs. It returns
 * exactly what CurrentTime does.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Date",
        BlockOrder = 1, PreviousConnection = null, nextStatement = null)]
    [System.Serializable]
    public class DateTimeNow : InputValue<System.DateTime>
    {
        public DateTimeNow()
        {
        }
        public override System.DateTime RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            return System.DateTime.Now;
        }
    }
}
