/*
 * Judge block that returns true only when its input is connected and yields a non-null value.
 */
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        Category = "Operations/judge", PreviousConnection = null, nextStatement = null)]
    public class InputIsNotNull : InputValue<bool>
    {
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<object> value;

        public InputIsNotNull()
        {
        }

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // The Equals(null) test also counts as null any value whose Equals reports equality
            // with null, as destroyed Unity objects do.
            if (value == null || value.Run(ubb) == null || value.Run(ubb).Equals(null))
                return false;
            return true;
        }
    }
}
