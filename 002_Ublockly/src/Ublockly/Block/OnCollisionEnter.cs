/*
 * Event-driven condition block that is true while ubb reports an "OnCollisionEnter" event. It only
 * calls HasEvent and takes nothing out itself. The dequeue blocks under the same key then read the
 * queued collisions.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [EventDrivenBlock]
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Events/CollisionEvent", BlockOrder = 10
    , PreviousConnection = null, nextStatement = null
    , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class OnCollisionEnter : InputValue<bool>
    {
        public OnCollisionEnter() { }
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return ubb.HasEvent("OnCollisionEnter");
        }
    }
}
