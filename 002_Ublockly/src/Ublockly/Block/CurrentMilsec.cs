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
        /// The result is DateTime ticks divided by 1000, returned as a string. For example,
        /// 638000000000000000 ticks gives "638000000000000".
        /// </summary>
        public override string RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            return (System.DateTime.Now.Ticks/1000).ToString();
        }
    }
}
