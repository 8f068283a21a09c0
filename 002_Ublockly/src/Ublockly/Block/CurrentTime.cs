/*
 * Value block that returns the local current date and time from DateTime.Now on each run. Its
 * output is meant to feed the other Date blocks, such as comparison, arithmetic and formatting.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Date",
        BlockOrder = 1, PreviousConnection = null, nextStatement = null)]
    [System.Serializable]
    public class CurrentTime : InputValue<System.DateTime>
    {
        public CurrentTime()
        {
        }
        public override System.DateTime RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            return System.DateTime.Now;
        }
    }
}
