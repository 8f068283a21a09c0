using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Date",
        BlockOrder = 1, PreviousConnection = null, nextStatement = null)]
    [System.Serializable]
    public class CurrentMilsec : InputValue<string>
    {
        public CurrentMilsec()
        {
        }
        /// <summary>
        /// The result is DateTime ticks in milliseconds (10000 ticks each), returned as a string.
        /// For example, 638000000000000000 ticks gives "63800000000000".
        /// </summary>
        public override string RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            return (System.DateTime.Now.Ticks/System.TimeSpan.TicksPerMillisecond).ToString();
        }
    }
}
