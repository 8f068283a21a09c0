/*
 * Command that calls the no-argument ubb.ClearMessages, unlike the title-specific overload used by
 * HasMessage and ReceivedMessage.
 */
using SimpleJSON;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "Message")]
    [System.Serializable]
    public class ClearMessages : Command
    {
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            ubb.ClearMessages();
            return false; //do nothing
        }
    }
}
