/*
 * Abstract command base that adds event and message handling hooks, each taking the running
 * behaviour.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    public abstract class IStateBase : Command
    {
        public abstract void HandleEvent(UBlockBehaviour ubb);
        public abstract void HandleMessage(UBlockBehaviour ubb);
    }
}
