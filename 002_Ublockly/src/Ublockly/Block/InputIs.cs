/*
 * Judge block that reports whether two object inputs hold the same value.
 */
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.runtimeframe,
        Category = "Operations/judge", PreviousConnection = null, nextStatement = null)]
    public class InputIs : InputValue<bool>
    {
        [SerializeField]
        [BlockField("valuea", 1)]
        public InputValue<object> a;
        [SerializeField]
        [BlockField("valueb", 2)]
        public InputValue<object> b;

        public InputIs()
        {
        }

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            object pa = a == null?null: a.Run(ubb);
            object pb = b == null ? null : b.Run(ubb);
            // Reference check first: two missing inputs, or two null results, count as equal.
            if (pa == pb)
                return true;
            // A single null against a value is never equal.
            if (pa == null || pb == null)
                return false;
            // Otherwise the first value's Equals decides, so two separately boxed 3f values
            // compare equal.
            return pa.Equals(pb);
        }
    }
}
