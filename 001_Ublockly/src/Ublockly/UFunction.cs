/*
 * A ScriptableObject asset that holds one block-script function: its name, return type, argument
 * and variable declarations, and a body of Command objects. Unity does not serialize Body itself.
 * The serialization callbacks pack it into the data byte array with BinaryFormatter before a save
 * and unpack it after a load. OnEnable gives each asset a GUID serial number once, which GetSN
 * returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

namespace Ublockly
{
    public class UFunction : ScriptableObject, ISerializationCallbackReceiver, IWithSN
    {

        /// <summary>
        /// Stable identifier, set in OnEnable only while empty and then kept, since it is
        /// serialized.
        /// </summary>
        [SerializeField]
        string SN;


        [SerializeField]
        public string Name = "";//Name you know,just for editor.

        [HideInInspector]
        [SerializeField]
        public string ReturnTypeFullName = ""; //full name

        /// <summary>
        /// this is the Logic serialize part , so we can't reference to Logic instance, only things that serialize are flyweight 
        /// </summary>
        [NonSerialized]
        [HideInInspector]
        public List<Command> Body = new List<Command>();

        /// <summary>
        /// BinaryFormatter image of Body. It is filled during serialization and set to null after a
        /// successful load.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public byte[] data;

        [HideInInspector]
        [SerializeField]
        public Logic BindLogic; //null for local function

        [HideInInspector]
        [SerializeField]
        public UFunctionLibrary BindLibrary; 


        [SerializeField]
        public string Comment = "";

        /// <summary>
        /// argNames and argTypes are parallel lists: the type at index i belongs to the name at
        /// index i. AddArgument and RemoveArgumentByName keep both lists the same length.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public List<string> argNames = new List<string>();
        [HideInInspector]
        [SerializeField]
        public List<string> argTypes = new List<string>();

        /// <summary>
        /// Parallel name and type lists, indexed like the argument lists.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public List<string> varableNames = new List<string>();
        [HideInInspector]
        [SerializeField]
        public List<string> varableTypes = new List<string>();



        public void OnEnable()
        {
            if (string.IsNullOrEmpty(SN))
            {
                SN = Guid.NewGuid().ToString();
            }

        }




        /// <summary>
        /// Removes only the first argument with that name, together with the type at the same
        /// index; an unknown name does nothing.
        /// </summary>
        public void RemoveArgumentByName(string argName)
        {
            int index = argNames.IndexOf(argName);
            if (index > -1)
            {
                argNames.RemoveAt(index);
                argTypes.RemoveAt(index);
            }
        }
        /// <summary>
        /// Does not check for an existing name, so the same name can appear twice.
        /// </summary>
        public void AddArgument(string argName, string argType)
        {
            argNames.Add(argName);
            argTypes.Add(argType);
        }





        /// <summary>
        /// Runs before Unity writes the asset. A null or empty Body is stored as a zero-length
        /// array, and serialization errors are printed and rethrown.
        /// </summary>
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            if (Body == null || Body.Count == 0)
            {
                data = new byte[0];
            }
            else
            {
                MemoryStream ms = new MemoryStream(100);
                BinaryFormatter bf = new BinaryFormatter();

                try
                {
                    bf.Serialize(ms, Body);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                    throw;
                }

                // Rewinds the stream so the whole image is copied into data.
                ms.Seek(0, SeekOrigin.Begin);

                data = new byte[ms.Length];
                ms.Read(data, 0, data.Length);
            }



        }



        /// <summary>
        /// Missing or empty data gives a fresh empty Body. On any failure the warnings name the SN
        /// and Name, Body keeps what it held, and data is left untouched.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            {
                try
                {
                    if (data == null || data.Length == 0)
                    {
                        Body = new List<Command>();
                    }
                    else
                    {
                        MemoryStream ms = new MemoryStream(data);
                        BinaryFormatter bf = new BinaryFormatter();
                        Body = (List<Command>)bf.Deserialize(ms);
                        // Dropped after decoding; the next OnBeforeSerialize rebuilds it from
                        // Body.
                        data = null;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("UFunction deserialize fail:" + SN +" ," + Name);
                    Debug.LogWarning(e.Message);
                    Debug.LogWarning(e);
                }

            }
        }

        public string GetSN()
        {
            return SN;
        }
    }
}
