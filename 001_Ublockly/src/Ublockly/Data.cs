/*
 * Lets Unity save vector, quaternion and matrix values kept in NonSerialized fields by packing
 * them into a serialized byte array. Each ScriptableObject wrapper exposes its live value through
 * IUnityValue as an object, and Unity's serialization callbacks convert it. OnBeforeSerialize
 * flattens the value into a float[] and writes it into data with BinaryFormatter.
 * OnAfterDeserialize reads data back through FloatArrayBinder, rebuilds the value and sets data to
 * null. A null or empty byte array restores a fixed default such as identity, zero or an empty
 * array.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

namespace Ublockly
{
	/// <summary>
	/// Holds a Quaternion as four floats in x, y, z, w order; saving and loading must use the same
	/// order or components would swap on reload.
	/// </summary>
	[Serializable]
	public class UnityQuaternion : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
	{
		/// <summary>
		/// Serialized bytes of a float[]; Unity stores only this field, and after a successful load
		/// it is set to null so the bytes are not kept alongside value.
		/// </summary>
		[SerializeField] private byte[] data;
		/// <summary>
		/// The live value that other code reads and writes; Unity skips it, so it lasts across a
		/// save only through the data round trip.
		/// </summary>
		[NonSerialized] public Quaternion value;

		/// <summary>
		/// Boxes the struct, so changes made to the returned object do not reach value.
		/// </summary>
		object IUnityValue.GetValue()
		{
			return value;
		}

		void IUnityValue.SetValue(object v)
		{
			// Unboxing cast: a null or differently typed argument throws and value keeps its old
			// contents.
			value = (Quaternion)v;
		}

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			// No stored bytes means no saved rotation, so the identity rotation is used.
			if (data == null || data.Length == 0) 
			{
				value = Quaternion.identity;
			}
			else 
			{
				MemoryStream memoryStream = new MemoryStream(data);
				// The binder makes Deserialize throw SerializationException for any stored type
				// other than float[].
				var binaryFormatter = new BinaryFormatter { Binder = new FloatArrayBinder() };

				var arr = (float[])binaryFormatter.Deserialize(memoryStream);
				// Reads exactly four floats; a stored array shorter than four throws
				// IndexOutOfRangeException, and extra entries are ignored.
				this.value = new Quaternion(arr[0], arr[1], arr[2], arr[3]);
                // After decoding, data stays null until the next OnBeforeSerialize fills it again.
                data = null;
			}
		}

		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
			if (value == null) 
			{
				data = new byte[0];
			}
			else 
			{
				// 100 is only the starting capacity; the stream grows if the formatted array is
				// larger.
				MemoryStream memoryStream = new MemoryStream(100);
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				try {
					var arr = new float[] { value.x, value.y, value.z, value.w };
					binaryFormatter.Serialize(memoryStream, arr);
				} catch (SerializationException e) {
					// Logs the message and rethrows the same exception, so data keeps its previous
					// contents.
					Console.WriteLine("Failed to serialize. Reason: " + e.Message);
					throw;
				}

				// Serialize leaves the position at the end, so without rewinding Read would copy
				// nothing.
				memoryStream.Seek(0, SeekOrigin.Begin);
				// Copies every written byte, formatter header included, into an array sized to the
				// stream length.
				data = new byte[memoryStream.Length];
				memoryStream.Read(data, 0, data.Length);
			}
		}
	}

	/// <summary>
	/// Same scheme with all 16 matrix elements; an empty payload restores Matrix4x4.zero, not
	/// identity.
	/// </summary>
	[Serializable]
	public class UnityMatrix4x4 : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
	{
		[SerializeField] private byte[] data;
		[NonSerialized] public Matrix4x4 value;

		object IUnityValue.GetValue()
		{
			return value;
		}

		void IUnityValue.SetValue(object v)
		{
			value = (Matrix4x4)v;
		}

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			if (data == null || data.Length == 0)
			{
				value = Matrix4x4.zero;
			}
			else
			{
				MemoryStream memoryStream = new MemoryStream(data);
				var binaryFormatter = new BinaryFormatter { Binder = new FloatArrayBinder() };

				var arr = (float[])binaryFormatter.Deserialize(memoryStream);
				this.value = new Matrix4x4();
				// Fills elements through the single-index indexer in the same order used when
				// saving, so element i returns to position i; the stored array needs at least 16
				// floats.
				for (int i = 0; i < 16; i++)
				{
					value[i] = arr[i];
				}
				data = null;
			}
		}

		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
			if (value == null)
			{
				data = new byte[0];
			}
			else
			{
				MemoryStream memoryStream = new MemoryStream(100);
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				try
				{
					// Always 16 floats, one per element.
					var arr = new float[16];
					for (int i = 0; i < 16; i++)
					{
						arr[i] = value[i];
					}
					binaryFormatter.Serialize(memoryStream, arr);
				}
				catch (SerializationException e)
				{
					Console.WriteLine("Failed to serialize. Reason: " + e.Message);
					throw;
				}

				memoryStream.Seek(0, SeekOrigin.Begin);
				data = new byte[memoryStream.Length];
				memoryStream.Read(data, 0, data.Length);
			}
		}
	}

	/// <summary>
	/// Stores a whole Vector2 array as one flat float list with two entries per vector; a null
	/// value saves as empty bytes and reloads as an empty array, not null.
	/// </summary>
	public class UnityVector2Array : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
	{
		[SerializeField] private byte[] data;
		[NonSerialized] public Vector2[] value;

		object IUnityValue.GetValue()
		{
			return value;
		}

		void IUnityValue.SetValue(object v)
		{
			value = (Vector2[])v;
		}

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			if (data == null || data.Length == 0)
			{
				value = new Vector2[0];
			}
			else
			{
				MemoryStream memoryStream = new MemoryStream(data);
				var binaryFormatter = new BinaryFormatter { Binder = new FloatArrayBinder() };

				var arr = (float[])binaryFormatter.Deserialize(memoryStream);
                // Integer division sets the vector count: 6 floats give 3 vectors, and an odd
                // count such as 5 drops the last float.
                value = new Vector2[arr.Length / 2];
				for (int i = 0; i < value.Length; i++)
				{
					value[i] = new Vector2(arr[i * 2], arr[i * 2 + 1]);
                }
                data = null;
			}
		}

		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
			if (value == null)
			{
				data = new byte[0];
			}
			else
			{
				MemoryStream memoryStream = new MemoryStream(100);
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				try
				{
					// Interleaves x and y: vectors (1,2) and (3,4) become [1, 2, 3, 4]. An empty
					// array still produces a non-empty payload and reloads with length zero.
					var arr = new float[value.Length * 2];
					for (int i = 0; i < value.Length; i++)
					{
						arr[i * 2] = value[i].x;
						arr[i * 2 + 1] = value[i].y;
					}
					binaryFormatter.Serialize(memoryStream, arr);
				}
				catch (SerializationException e)
				{
					Console.WriteLine("Failed to serialize. Reason: " + e.Message);
					throw;
				}

				memoryStream.Seek(0, SeekOrigin.Begin);
				data = new byte[memoryStream.Length];
				memoryStream.Read(data, 0, data.Length);
			}
		}
	}

	/// <summary>
	/// Three-float version of the array wrapper, stored as x, y, z triples.
	/// </summary>
	public class UnityVector3Array : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
	{
		[SerializeField] private byte[] data;
		[NonSerialized] public Vector3[] value;

		object IUnityValue.GetValue()
		{
			return value;
		}

		void IUnityValue.SetValue(object v)
		{
			value = (Vector3[])v;
		}

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			if (data == null || data.Length == 0)
			{
				value = new Vector3[0];
			}
			else
			{
				MemoryStream memoryStream = new MemoryStream(data);
				var binaryFormatter = new BinaryFormatter { Binder = new FloatArrayBinder() };

				var arr = (float[])binaryFormatter.Deserialize(memoryStream);
                // Floats after the last full triple are ignored: 7 floats yield 2 vectors.
                value = new Vector3[arr.Length / 3];
				for (int i = 0; i < value.Length; i++)
				{
					value[i] = new Vector3(arr[i * 3], arr[i * 3 + 1], arr[i * 3 + 2]);
                }
                data = null;
			}
		}

		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
			if (value == null)
			{
				data = new byte[0];
			}
			else
			{
				MemoryStream memoryStream = new MemoryStream(100);
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				try
				{
                    var arr = new float[value.Length * 3];
                    for (int i = 0; i < value.Length; i++)
					{
                        arr[i * 3] = value[i].x;
                        arr[i * 3 + 1] = value[i].y;
                        arr[i * 3 + 2] = value[i].z;
					}
					binaryFormatter.Serialize(memoryStream, arr);
				}
				catch (SerializationException e)
				{
					Console.WriteLine("Failed to serialize. Reason: " + e.Message);
					throw;
				}

				memoryStream.Seek(0, SeekOrigin.Begin);
				data = new byte[memoryStream.Length];
				memoryStream.Read(data, 0, data.Length);
			}
		}
	}

	/// <summary>
	/// Holds one Vector4 and stores it in the same four-float x, y, z, w format as UnityVector4,
	/// with Vector4.zero for an empty payload.
	/// </summary>
	public class UnityVector4Array : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
	{
		[SerializeField] private byte[] data;
		[NonSerialized] public Vector4 value;

		object IUnityValue.GetValue()
		{
			return value;
		}

		void IUnityValue.SetValue(object v)
		{
            // Accepts only a boxed Vector4.
            value = (Vector4)v;
        }

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			if (data == null || data.Length == 0) 
			{
				value = Vector4.zero;
			}
			else 
			{
				MemoryStream memoryStream = new MemoryStream(data);
				var binaryFormatter = new BinaryFormatter { Binder = new FloatArrayBinder() };

				var arr = (float[])binaryFormatter.Deserialize(memoryStream);
				this.value = new Vector4(arr[0], arr[1], arr[2], arr[3]);
                data = null;
			}
		}

		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
			if (value == null) 
			{
				data = new byte[0];
			}
			else 
			{
				MemoryStream memoryStream = new MemoryStream(100);
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				try {
					var arr = new float[] { value.x, value.y, value.z, value.w };
					binaryFormatter.Serialize(memoryStream, arr);
				} catch (SerializationException e) {
					Console.WriteLine("Failed to serialize. Reason: " + e.Message);
					throw;
				}

				memoryStream.Seek(0, SeekOrigin.Begin);
				data = new byte[memoryStream.Length];
				memoryStream.Read(data, 0, data.Length);
			}
		}
	}

	/// <summary>
	/// Four-float wrapper for Vector4; an empty payload restores Vector4.zero.
	/// </summary>
	public class UnityVector4 : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
	{
		[SerializeField] private byte[] data;
		[NonSerialized] public Vector4 value;

		object IUnityValue.GetValue()
		{
			return value;
		}

		void IUnityValue.SetValue(object v)
		{
			value = (Vector4)v;
		}

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			if (data == null || data.Length == 0) 
			{
				value = Vector4.zero;
			}
			else 
			{
				MemoryStream memoryStream = new MemoryStream(data);
				var binaryFormatter = new BinaryFormatter { Binder = new FloatArrayBinder() };

				var arr = (float[])binaryFormatter.Deserialize(memoryStream);
				this.value = new Vector4(arr[0], arr[1], arr[2], arr[3]);
                data = null;
			}
		}

		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
			if (value == null) 
			{
				data = new byte[0];
			}
			else 
			{
				MemoryStream memoryStream = new MemoryStream(100);
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				try {
					var arr = new float[] { value.x, value.y, value.z, value.w };
					binaryFormatter.Serialize(memoryStream, arr);
				} catch (SerializationException e) {
					Console.WriteLine("Failed to serialize. Reason: " + e.Message);
					throw;
				}

				memoryStream.Seek(0, SeekOrigin.Begin);
				data = new byte[memoryStream.Length];
				memoryStream.Read(data, 0, data.Length);
			}
		}
	}

	/// <summary>
	/// Three-float wrapper storing x, y, z; an empty payload restores Vector3.zero.
	/// </summary>
	public class UnityVector3 : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
	{
		[SerializeField] private byte[] data;
		[NonSerialized] public Vector3 value;

		object IUnityValue.GetValue()
		{
			return value;
		}

		void IUnityValue.SetValue(object v)
		{
            value = (Vector3)v;
		}

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			if (data == null || data.Length == 0) 
			{
				value = Vector3.zero;
			}
			else 
			{
				MemoryStream memoryStream = new MemoryStream(data);
				var binaryFormatter = new BinaryFormatter { Binder = new FloatArrayBinder() };

				var arr = (float[])binaryFormatter.Deserialize(memoryStream);
				// Needs at least three stored floats.
				this.value = new Vector3(arr[0], arr[1], arr[2]);
                data = null;
			}
		}

		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
			if (value == null) 
			{
				data = new byte[0];
			}
			else 
			{
				MemoryStream memoryStream = new MemoryStream(100);
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				try {
					var arr = new float[] { value.x, value.y, value.z };
					binaryFormatter.Serialize(memoryStream, arr);
				} catch (SerializationException e) {
					Console.WriteLine("Failed to serialize. Reason: " + e.Message);
					throw;
				}

				memoryStream.Seek(0, SeekOrigin.Begin);
				data = new byte[memoryStream.Length];
				memoryStream.Read(data, 0, data.Length);
			}
		}
	}

	/// <summary>
	/// Two-float wrapper storing x, y; an empty payload restores Vector2.zero.
	/// </summary>
	public class UnityVector2 : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
	{
		[SerializeField] private byte[] data;
		[NonSerialized] public Vector2 value;

		object IUnityValue.GetValue()
		{
			return value;
		}

		void IUnityValue.SetValue(object v)
		{
            value = (Vector2)v;
        }

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			if (data == null || data.Length == 0) 
			{
				value = Vector2.zero;
			}
			else 
			{
				MemoryStream memoryStream = new MemoryStream(data);
				var binaryFormatter = new BinaryFormatter { Binder = new FloatArrayBinder() };

				var arr = (float[])binaryFormatter.Deserialize(memoryStream);
				// Needs at least two stored floats.
				this.value = new Vector2(arr[0], arr[1]);
                data = null;
			}
		}

		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
			if (value == null) 
			{
				data = new byte[0];
			}
			else 
			{
				MemoryStream memoryStream = new MemoryStream(100);
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				try {
					var arr = new float[] { value.x, value.y };
					binaryFormatter.Serialize(memoryStream, arr);
				} catch (SerializationException e) {
					Console.WriteLine("Failed to serialize. Reason: " + e.Message);
					throw;
				}

				memoryStream.Seek(0, SeekOrigin.Begin);
				data = new byte[memoryStream.Length];
				memoryStream.Read(data, 0, data.Length);
			}
		}
	}

	/// <summary>
	/// Limits what BinaryFormatter may create while reading: only a type name equal to float[]'s
	/// full name is bound, and the assembly name is not checked.
	/// </summary>
	internal sealed class FloatArrayBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(float[]).FullName)
			{
				return typeof(float[]);
			}
			// Any other type name aborts Deserialize with this exception, which then propagates
			// out of OnAfterDeserialize.
			throw new SerializationException("Unexpected type " + typeName);
		}
	}
}
