/*
 * Event-driven condition block that is true when ubb has an event under "OnTriggerEnter2D". That
 * key is the one the 2D trigger dequeue blocks read.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [EventDrivenBlock]
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Events/TriggerEvent", BlockOrder = 10
    , PreviousConnection = null, nextStatement = null
    , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class OnTrigger2DEnter : InputValue<bool>
    {
        public OnTrigger2DEnter() { }
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return ubb.HasEvent("OnTriggerEnter2D");
        }
    }
}
