/*
 * Value block that returns, as a Collision array, whatever ClearEvent yields for the
 * "OnCollisionEnter" key. This lets a script handle all reported collisions at once.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Events/CollisionEvent", BlockOrder = 30
    , PreviousConnection = null, nextStatement = null
    , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class OnCollisionEnterDequeueValues : InputValue<Collision[]>
    {
        public OnCollisionEnterDequeueValues() { }
        public override Collision[] RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            Collision[] colli = ubb.ClearEvent<Collision>("OnCollisionEnter");
            return colli;
        }
    }
}
