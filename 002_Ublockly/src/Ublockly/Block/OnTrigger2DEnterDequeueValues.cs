/*
 * Value block that returns the Collider2D array ClearEvent gives for "OnTriggerEnter2D", covering
 * every reported trigger in one evaluation.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Events/TriggerEvent", BlockOrder = 30
    , PreviousConnection = null, nextStatement = null
    , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class OnTrigger2DEnterDequeueValues : InputValue<Collider2D[]>
    {
        public OnTrigger2DEnterDequeueValues() { }
        public override Collider2D[]  RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            Collider2D[] coll = ubb.ClearEvent<Collider2D>("OnTriggerEnter2D");
            return coll;
        }
    }
}
