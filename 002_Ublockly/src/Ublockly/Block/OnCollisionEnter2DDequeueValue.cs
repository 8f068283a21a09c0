/*
 * Value block that takes one event object from ubb's "OnCollisionEnter2D" queue and casts it to
 * Collision2D. A null result passes through, and Collision2DGameobject then rejects it.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Events/CollisionEvent", BlockOrder = 20
    , PreviousConnection = null, nextStatement = null
    , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class OnCollisionEnter2DDequeueValue : InputValue<Collision2D>
    {
        public OnCollisionEnter2DDequeueValue() { }
        public override Collision2D RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return (Collision2D)ubb.DequeueEvent("OnCollisionEnter2D");
        }
    }
}
