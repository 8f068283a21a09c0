/*
 * Value block that returns the Collision2D array ClearEvent gives for the "OnCollisionEnter2D"
 * key. This is the batch form of the single-item dequeue block.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Events/CollisionEvent", BlockOrder = 30
    , PreviousConnection = null, nextStatement = null
    , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class OnCollisionEnter2DDequeueValues : InputValue<Collision2D[]>
    {
        public OnCollisionEnter2DDequeueValues() { }
        public override Collision2D[]  RunInternal(GameObject o, UBlockBehaviour ubb)
        {
           return ubb.ClearEvent<Collision2D>("OnCollisionEnter2D");
        }
    }
}
