/*
 * Value block with no inputs that returns the Transform of o, the object running the block;
 * TransformPosition, TransformRotation and TransformRotationEuler use it as the shadow block in
 * their transform slot.
 */
using UnityEngine;
namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject/3DGameObjectAttr", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 1
        )]
    public class SelfTransform : InputValue<Transform>
    {
        public SelfTransform() : base() { }

        public override Transform RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return o.transform;
        }

    }

}
