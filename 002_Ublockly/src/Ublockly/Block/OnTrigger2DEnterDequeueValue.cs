/*
 * Value block that dequeues one object from ubb under "OnTriggerEnter2D" and casts it to
 * Collider2D. It usually feeds Collider2DGameobject or Collider2DTag, which reject a null result.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Events/TriggerEvent", BlockOrder = 20
    , PreviousConnection = null, nextStatement = null
    , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class OnTrigger2DEnterDequeueValue : InputValue<Collider2D>
    {
        public OnTrigger2DEnterDequeueValue() { }

        public override Collider2D RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            Collider2D coll = (Collider2D)ubb.DequeueEvent("OnTriggerEnter2D");
            return coll;
        }
    }
}
