/*
 * Returns the message that IfHasThenSetCurrentMessage last stored under the status key
 * "CurrentMessage", or whatever GetStatus gives when none was stored.
 */
using SimpleJSON;
using Ublockly;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "Message", PreviousConnection = null,nextStatement = null, env = BlockAttribute.ExecuteEnvironment.CLIENT)]
    [System.Serializable]
    public class GetCurrentMessage : InputValue<UBMessage>
    {
        public override UBMessage RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return ubb.GetStatus<UBMessage>("CurrentMessage");
        }
    }
}
