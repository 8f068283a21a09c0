/*
 * Value block that dequeues one item from ubb under "OnCollisionEnter" and casts it to Collision.
 * An object of another type there would make the cast throw.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Events/CollisionEvent", BlockOrder = 20
    , PreviousConnection = null, nextStatement = null
    , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class OnCollisionEnterDequeueValue : InputValue<Collision>
    {
        public OnCollisionEnterDequeueValue() { }
        public override Collision RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return (Collision)ubb.DequeueEvent("OnCollisionEnter");
        }
    }
}
