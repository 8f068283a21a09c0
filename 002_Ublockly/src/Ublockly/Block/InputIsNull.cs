/*
 * Judge block that returns true when its input is missing or yields null, the inverse of
 * InputIsNotNull.
 */
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        Category = "Operations/judge", PreviousConnection = null, nextStatement = null)]
    public class InputIsNull : InputValue<bool>
    {
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<object> value;

        public InputIsNull()
        {
        }

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // Equals(null) also catches values that only report equality with null, as destroyed
            // Unity objects do.
            if (value == null || value.Run(ubb) == null || value.Run(ubb).Equals(null))
                return true;
            return false;
        }
    }
}
