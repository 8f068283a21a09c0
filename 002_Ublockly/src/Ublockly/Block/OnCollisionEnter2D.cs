/*
 * Event-driven condition block for 2D physics that asks ubb whether an "OnCollisionEnter2D" event
 * is present. It reads one event key and removes nothing itself.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [EventDrivenBlock]
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Events/CollisionEvent", BlockOrder = 10
    , PreviousConnection = null, nextStatement = null
    , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class OnCollisionEnter2D : InputValue<bool>
    {
        public OnCollisionEnter2D() { }
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return ubb.HasEvent("OnCollisionEnter2D");
        }
    }
}
