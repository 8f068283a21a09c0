/*
 * Value block that returns the LineRenderer attached to the object running the block. When there
 * is none the result is null, which the line-renderer commands report as a warning.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 1,Category = "GameObject/LineRender", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Main)]
    public class SelfLineRenderer : InputValue<LineRenderer>
    {
        public override LineRenderer RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return o.GetComponent<LineRenderer>();
        }

    }
}
