/*
 * Judge block that negates a boolean input.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe, Category = "Operations/judge", BlockOrder = 3, PreviousConnection = null, nextStatement = null)]
    public class InputNot : InputValue<bool>
    {
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<bool> value;

        public InputNot()
        {
        }

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // A missing input yields false, not true, so the block returns true only when a
            // connected input evaluates to false.
            if (value == null || value.Run(ubb) == true)
                return false;
            return true;
        }
    }
}
