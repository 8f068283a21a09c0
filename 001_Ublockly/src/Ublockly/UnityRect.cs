/*
 * Stores a Rect in a ScriptableObject. Before each save it packs the Rect into a BinaryFormatter
 * image of a four-float array, in x, y, width, height order, and unpacks it after each load.
 * Unity's own serializer ignores the live value field.
 */
using System;
using UnityEngine;

namespace Ublockly
{
    /////////////////////Serialization/////////////////////////

    public class UnityRect : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
    {
        [NonSerialized]
        public Rect value;
        [SerializeField]
        byte[] data;

        object IUnityValue.GetValue()
        {
            return value;
        }
        void IUnityValue.SetValue(object v)
        {
            value = (Rect)v;
        }

        /// <summary>
        /// Empty data yields the all-zero default Rect. Otherwise at least four floats are
        /// expected, read through FloatArrayBinder, and data is cleared afterwards.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (data == null || data.Length == 0)
            {
                value = default(Rect);
            }
            else
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream(data);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Binder = new FloatArrayBinder();
                float[] vcache = (float[])bf.Deserialize(ms);
                value = new Rect(vcache[0], vcache[1], vcache[2], vcache[3]);

                data = null;
            }

        }




        /// <summary>
        /// Writes even a default Rect, so a saved asset always carries four floats; serialization
        /// errors are printed and rethrown.
        /// </summary>
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(100);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            try
            {
                float[] vcache = new float[] { value.x, value.y, value.width, value.height };
                bf.Serialize(ms, vcache);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                System.Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                throw;
            }

            ms.Seek(0, System.IO.SeekOrigin.Begin);

            data = new byte[ms.Length];
            ms.Read(data, 0, data.Length);
        }
    }
}
