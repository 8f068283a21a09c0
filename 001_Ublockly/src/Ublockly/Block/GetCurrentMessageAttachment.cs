/*
 * Reads the same "CurrentMessage" status that IfHasThenSetCurrentMessage writes and returns its
 * attachment, or null when no message is stored.
 */
using SimpleJSON;
using Ublockly;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "Message", PreviousConnection = null,nextStatement = null, env = BlockAttribute.ExecuteEnvironment.CLIENT)]
    [System.Serializable]
    public class GetCurrentMessageAttachment : InputValue<string>
    {
        public override string RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            UBMessage m = ubb.GetStatus<UBMessage>("CurrentMessage");
            if (m != null)
            {
                // A message sent without an attachment input carries "" here, not null.
                return m.Attachment;
            }
            return null;
        }
    }
}
