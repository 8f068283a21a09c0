/*
 * One state of a logic. Its block chain is held as an IStateBase that is kept out of Unity
 * serialization, so the serialization callbacks convert it to and from a byte array with
 * BinaryFormatter. UpdateGameObject, HandleEvent and HandleMessage each bind the behaviour to this
 * state through CheckCurrentState, delegate to stateBase, then call NoticeMessageChecking. OnExit
 * stops the behaviour's coroutines and clears its entered flag.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Ublockly.Block;
using UnityEngine;

namespace Ublockly {
#region State

/// <summary>
/// State contains a chain of blocks foe UBlockly function and StateMachine.
/// </summary>
[Serializable]
public class State : ScriptableObject, ISerializationCallbackReceiver ,IWithSN{
        /// <summary>
        /// GUID string assigned on the first OnEnable. Logic uses it to look up states and to map
        /// them during Clone.
        /// </summary>
        [SerializeField]
        private string SN;

        public State() {
        }
        public void OnEnable()
        {
          if (string.IsNullOrEmpty(SN))
          {
            SN = Guid.NewGuid().ToString();
          }
        }

        /// <summary>
        /// Runtime block chain, persisted only through data.
        /// </summary>
        [NonSerialized]
        public IStateBase stateBase;
       
        /// <summary>
        /// Serialized bytes of stateBase. They are cleared after a successful load.
        /// </summary>
        [SerializeField]
        public byte[] data;
        
        public override string ToString() {
            StringBuilder sb = new StringBuilder("Ublockly.State ");
            sb.Append("name:").Append(name).AppendLine();
            return sb.ToString();
        }

    /// <summary>
    /// Runs the chain once for the behaviour. Block execution failures propagate; other exceptions
    /// are logged with the logic and object names and then swallowed. NoticeMessageChecking runs in
    /// either case through finally.
    /// </summary>
    public void UpdateGameObject(UBlockBehaviour ubb)
    {
        CheckCurrentState(ubb);
        try
        {
            stateBase.Run(ubb);
        }
        catch (UBlockExecuteException)
        {
            throw;
        }
        catch (Exception e)
        {
            Debug.LogError("Error in Logic " + ubb.logic.logicName + " on GameObject " + ubb.gameObject.name);
            Debug.LogError(e, ubb);
        }
        finally
        {
            ubb.NoticeMessageChecking();
        }
    }

    /// <summary>
    /// Any failure here is logged and swallowed, leaving data as it was, so a save is not aborted.
    /// A null stateBase is stored as zero bytes.
    /// </summary>
    void ISerializationCallbackReceiver.OnBeforeSerialize() {

            try {

                if (stateBase == null) {
                    data = new byte[0];
                }
                else {

                    MemoryStream stream = new MemoryStream(100); //serialized output in bytes, i.e byte data
                    BinaryFormatter formatter = new BinaryFormatter();
                    try {
                        formatter.Serialize(stream, stateBase); //serialize the stuff
                    }
                    catch (SerializationException e) {
                        Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                        throw;
                    }
                    stream.Seek(0, SeekOrigin.Begin);
                    data = new byte[stream.Length];
                    stream.Read(data, 0, data.Length);
                }
            }
            catch (Exception e) {
                Debug.LogError(stateBase);
                Debug.LogError(e);
                
            }

        }

        /// <summary>
        /// Zero bytes restore a fresh StateBase. Otherwise the object is deserialized and cast to
        /// StateBase, so a stored object of another IStateBase type would fail the cast.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize() {
            if (data == null || data.Length == 0) {
                stateBase = new StateBase();
            }
            else {
                MemoryStream stream = new MemoryStream(data);
                BinaryFormatter formatter = new BinaryFormatter();
                stateBase= (StateBase)formatter.Deserialize(stream);

                data=null;
            }
        }

        public void OnExit( GameObject o,UBlockBehaviour ubb) {
            //Run when coroutines on State active gameObject stopped. Stop all coroutines of gameObject.
            ubb.StopAllCoroutines();
            ubb.StateEntered = false;
        }

        /// <summary>
        /// Unlike UpdateGameObject, no exceptions are caught here, and NoticeMessageChecking is
        /// skipped when stateBase throws.
        /// </summary>
        internal void HandleEvent(UBlockBehaviour ubb)
        {
            CheckCurrentState(ubb);
            stateBase.HandleEvent(ubb);
            
            ubb.NoticeMessageChecking();
        }
        
        internal void HandleMessage(UBlockBehaviour ubb)
        {
            CheckCurrentState(ubb);
            stateBase.HandleMessage(ubb);
            ubb.NoticeMessageChecking();
        }

        /// <summary>
        /// Binds an unbound behaviour to this state, and throws if the behaviour is already bound
        /// to another state. Example: with currentState A, calling B.HandleEvent throws while
        /// A.HandleEvent proceeds.
        /// </summary>
        private void CheckCurrentState(UBlockBehaviour ubb)
        {
            if (ubb.currentState == null)
            {
                ubb.currentState = this;
            }else if (ubb.currentState != this)
            {
                throw new Exception("GameObject 状态异常");
            }
        }

        public string GetSN()
        {
           return SN;
        }

  }
#endregion
}
