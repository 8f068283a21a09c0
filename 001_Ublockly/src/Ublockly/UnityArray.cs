/*
 * Wraps single values and arrays in ScriptableObjects so they can be stored as Unity assets, and
 * exposes each one as object through IUnityValue's GetValue and SetValue. Bool, float and string
 * values, their arrays, and Unity object arrays sit in plain serialized fields. AnimationCurve is
 * copied to and from serializable keyframe records in the serialization callbacks. Matrix4x4 and
 * Quaternion are packed as float arrays through BinaryFormatter. Enums are stored as their type's
 * full name plus the value's text, and are resolved through TypeManager when read. SetValue casts
 * directly, so a value of the wrong type throws.
 */
using System;
using UnityEngine;

//这一部分用作Unity Serializable object
namespace Ublockly
{
    /////////////////////Serialization/////////////////////////



    public class UnityAnimationCurveArray : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
    {
        [SerializeField]
        WrapMode postWrapMode;
        [SerializeField]
        WrapMode preWrapMode;
        /// <summary>
        /// Serializable copy of the curve's keyframes. It is filled just before a save and set to
        /// null once the curve is rebuilt.
        /// </summary>
        [SerializeField]
        SKeyframe[] SKeyframes;
        /// <summary>
        /// The live curve. Unity does not write this field; it is rebuilt from SKeyframes and the
        /// wrap modes.
        /// </summary>
        [NonSerialized]
        public AnimationCurve value;

        object IUnityValue.GetValue()
        {
            return value;
        }
        void IUnityValue.SetValue(object v)
        {
            value = (AnimationCurve)v;
        }

        /// <summary>
        /// A null SKeyframes gives a null curve. Wrap modes are applied after construction, because
        /// the constructor takes only keyframes.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (SKeyframes != null)
            {
                Keyframe[] keyframes = new Keyframe[SKeyframes.Length];
                for (int i = 0; i < SKeyframes.Length; ++i)
                {
                    keyframes[i] = SKeyframes[i].Build();
                }


                value = new AnimationCurve(keyframes);
                SKeyframes = null;
                value.postWrapMode = postWrapMode;
                value.preWrapMode = preWrapMode;
            }
            else
            {
                value = null;
            }
        }

        /// <summary>
        /// A field-by-field copy of a Keyframe. From and Build round-trip only the two tangents,
        /// the tangent mode, the time and the value.
        /// </summary>
        [Serializable]
        class SKeyframe
        {

            public float inTangent;
            public float outTangent;
            public int tangentMode;
            public float time;
            public float value;

            public void From(Keyframe f)
            {
                inTangent = f.inTangent;
                outTangent = f.outTangent;
                tangentMode = f.tangentMode;
                time = f.time;
                value = f.value;

            }
            public Keyframe Build()
            {
                Keyframe f = new Keyframe();
                f.inTangent = inTangent;
                f.outTangent = outTangent;
                f.tangentMode = tangentMode;
                f.time = time;
                f.value = value;

                return f;
            }
        }

        /// <summary>
        /// A null curve writes a null SKeyframes. Otherwise it writes one record per key in curve
        /// order, plus both wrap modes.
        /// </summary>
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            if (value != null)
            {
                SKeyframes = new SKeyframe[value.length];
                for (int i = 0; i < value.length; ++i)
                {
                    SKeyframe sf = new SKeyframe();
                    sf.From(value[i]);
                    SKeyframes[i] = sf;
                }
                preWrapMode = value.preWrapMode;
                postWrapMode = value.postWrapMode;

            }
            else
            {
                SKeyframes = null;
            }

        }
    }

    /// <summary>
    /// Uses the same fields and callbacks as UnityAnimationCurveArray and holds one AnimationCurve.
    /// </summary>
    public class UnityAnimationCurve : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
    {
        [SerializeField]
        WrapMode postWrapMode;
        [SerializeField]
        WrapMode preWrapMode;
        [SerializeField]
        SKeyframe[] SKeyframes;
        [NonSerialized]
        public AnimationCurve value;

        object IUnityValue.GetValue()
        {
            return value;
        }
        void IUnityValue.SetValue(object v)
        {
            value = (AnimationCurve)v;
        }

        /// <summary>
        /// Rebuilds the curve exactly as UnityAnimationCurveArray does; a null SKeyframes yields a
        /// null curve.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (SKeyframes != null)
            {
                Keyframe[] keyframes = new Keyframe[SKeyframes.Length];
                for (int i = 0; i < SKeyframes.Length; ++i)
                {
                    keyframes[i] = SKeyframes[i].Build();
                }


                value = new AnimationCurve(keyframes);
                SKeyframes = null;
                value.postWrapMode = postWrapMode;
                value.preWrapMode = preWrapMode;
            }
            else
            {
                value = null;
            }
        }

        [Serializable]
        class SKeyframe
        {

            public float inTangent;
            public float outTangent;
            public int tangentMode;
            public float time;
            public float value;

            public void From(Keyframe f)
            {
                inTangent = f.inTangent;
                outTangent = f.outTangent;
                tangentMode = f.tangentMode;
                time = f.time;
                value = f.value;

            }
            public Keyframe Build()
            {
                Keyframe f = new Keyframe();
                f.inTangent = inTangent;
                f.outTangent = outTangent;
                f.tangentMode = tangentMode;
                f.time = time;
                f.value = value;

                return f;
            }
        }

        /// <summary>
        /// Mirrors UnityAnimationCurveArray: one record per key, plus both wrap modes, or null for
        /// a null curve.
        /// </summary>
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            if (value != null)
            {
                SKeyframes = new SKeyframe[value.length];
                for (int i = 0; i < value.length; ++i)
                {
                    SKeyframe sf = new SKeyframe();
                    sf.From(value[i]);
                    SKeyframes[i] = sf;
                }
                preWrapMode = value.preWrapMode;
                postWrapMode = value.postWrapMode;

            }
            else
            {
                SKeyframes = null;
            }

        }
    }



    /// <summary>
    /// Unity serializes GameObject references directly, so no callbacks are needed. GetValue
    /// returns the stored array itself, not a copy.
    /// </summary>
    public class UnityGameObjectArray : ScriptableObject, IUnityValue
    {

        [SerializeField]
        GameObject[] objects;

        object IUnityValue.GetValue()
        {
            return objects;
        }
        void IUnityValue.SetValue(object v)
        {
            objects = (GameObject[])v;
        }
    }


    /// <summary>
    /// Like UnityGameObjectArray, but for any UnityEngine.Object array. Through array covariance, a
    /// GameObject[] also passes the cast in SetValue.
    /// </summary>
    public class UnityArray : ScriptableObject, IUnityValue
    {
        [SerializeField]
        UnityEngine.Object[] objects;

        object IUnityValue.GetValue()
        {
            return objects;
        }
        void IUnityValue.SetValue(object v)
        {
            objects = (UnityEngine.Object[])v;
        }

    }

    public class UnityBooleanArray : ScriptableObject, IUnityValue
    {


        [SerializeField]
        public bool[] value;

        public UnityBooleanArray()
        {

        }
        public UnityBooleanArray(bool[] v)
        {
            value = v;
        }

        object IUnityValue.GetValue()
        {
            return value;
        }
        void IUnityValue.SetValue(object v)
        {
            // Null is accepted and clears the array.
            if(v==null)
            {
                value = null;
            }
            else
            {
                value = (bool[])v;
            }
           
        }
    }

    public class UnityBoolean : ScriptableObject, IUnityValue
    {


        [SerializeField]
        public bool value;

        public UnityBoolean()
        {

        }
        public UnityBoolean(bool v)
        {
            value = v;
        }

        object IUnityValue.GetValue()
        {
            return value;
        }
        void IUnityValue.SetValue(object v)
        {
            // Unboxing a null v throws NullReferenceException, so this wrapper cannot hold "no
            // value".
            value = (bool)v;
        }
    }


    /// <summary>
    /// Stores an enum as its type's FullName and the value's name text, not its number.
    /// </summary>
    public class UnityEnumArray : ScriptableObject, IUnityValue
    {
        [SerializeField]
        string EnumClassName;
        [SerializeField]
        string EnumName;


        /// <summary>
        /// The type is resolved through the TypeManager catalogue, so only catalogued enum types
        /// can be read back, and an unknown type name throws. Enum.Parse throws ArgumentException
        /// if the stored name is no longer a member.
        /// </summary>
        object IUnityValue.GetValue()
        {
            ScriptableTypeInfo type = TypeManager.GetInstance().FindTypeByFullName(EnumClassName);
            if (type != null)
            {
                return Enum.Parse(type.type, EnumName);
            }
            else
            {
                throw new Exception("Can't find the type of enum : " + EnumClassName);
            }
        }
        void IUnityValue.SetValue(object v)
        {
            // Casting a non-enum throws. A combined flags value is stored as text such as "A, B",
            // which Enum.Parse accepts back.
            Enum e = (Enum)v;
            EnumClassName = e.GetType().FullName;
            EnumName = e.ToString();
        }
    }

    public class UnityEnum : ScriptableObject, IUnityValue
    {
        [SerializeField]
        string EnumClassName;
        [SerializeField]
        string EnumName;


        /// <summary>
        /// Same lookup and failure behaviour as UnityEnumArray.GetValue.
        /// </summary>
        object IUnityValue.GetValue()
        {
            ScriptableTypeInfo type = TypeManager.GetInstance().FindTypeByFullName(EnumClassName);
            if (type != null)
            {
                return Enum.Parse(type.type, EnumName);
            }
            else
            {
                throw new Exception("Can't find the type of enum : " + EnumClassName);
            }
        }
        void IUnityValue.SetValue(object v)
        {
            Enum e = (Enum)v;
            EnumClassName = e.GetType().FullName;
            EnumName = e.ToString();
        }
    }

    [Serializable]
    public class UnityMatrix4x4Array : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
    {


        /// <summary>
        /// Unity ignores this field; data carries the matrix between saves.
        /// </summary>
        [NonSerialized]
        public Matrix4x4 value;
        [SerializeField]
        byte[] data;

        object IUnityValue.GetValue()
        {
            return value;
        }
        void IUnityValue.SetValue(object v)
        {
            value = (Matrix4x4)v;
        }

        /// <summary>
        /// Empty data gives Matrix4x4.zero. Otherwise the stream must hold at least 16 floats, read
        /// through FloatArrayBinder. Element i goes to matrix index i, which Unity's indexer treats
        /// as column-major (index = row + 4 * column), so element 4 is m01.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (data == null || data.Length == 0)
            {
                value = Matrix4x4.zero;
            }
            else
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream(data);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Binder = new FloatArrayBinder();
                float[] vcache = (float[])bf.Deserialize(ms);




                value = new Matrix4x4();
                for (int i = 0; i < 16; i++)
                {
                    value[i] = vcache[i];


                }
				// Drops the bytes after decoding; OnBeforeSerialize always rebuilds them from
				// value.
				data = null;
            }

        }




        /// <summary>
        /// Runs for any value, including a default matrix, so data is never empty after a save. The
        /// 16 floats are written in the same indexer order in which they are read back.
        /// </summary>
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(100);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            try
            {


                float[] vcache = new float[16];
                for (int i = 0; i < 16; i++)
                {
                    vcache[i] = value[i];


                }
                bf.Serialize(ms, vcache);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                throw;
            }

            ms.Seek(0, System.IO.SeekOrigin.Begin);

            data = new byte[ms.Length];
            ms.Read(data, 0, data.Length);
        }
    }


    [Serializable]
    public class UnityQuaternionArray : ScriptableObject, IUnityValue, ISerializationCallbackReceiver
    {


        [NonSerialized]
        public Quaternion value;
        [SerializeField]
        byte[] data;

        object IUnityValue.GetValue()
        {
            return value;
        }
        void IUnityValue.SetValue(object v)
        {
            value =(Quaternion)v;
        }

        /// <summary>
        /// Empty data gives the identity rotation rather than an all-zero quaternion. The floats
        /// are read back in x, y, z, w order.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
			if (data == null || data.Length == 0)
            {
                value = Quaternion.identity;
            }
            else
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream(data);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Binder = new FloatArrayBinder();
                float[] vcache = (float[])bf.Deserialize(ms);

                value = new Quaternion(vcache[0], vcache[1], vcache[2], vcache[3]);

                data = null;
            }
        }





        /// <summary>
        /// Always writes the four components x, y, z, w as they are, with no normalisation.
        /// </summary>
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(100);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            try
            {
                float[] vcache = new float[] { value.x, value.y, value.z, value.w };
                bf.Serialize(ms, vcache);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                throw;
            }

            ms.Seek(0, System.IO.SeekOrigin.Begin);

            data = new byte[ms.Length];
            ms.Read(data, 0, data.Length);


        }
    }


    /// <summary>
    /// A plain serialized float array; GetValue returns the same array reference.
    /// </summary>
    public class UnitySingleArray : ScriptableObject, IUnityValue
    {
        [SerializeField]
        public float[] value;

        public UnitySingleArray()
        {

        }
        public UnitySingleArray(float[] v)
        {
            value = v;
        }

        object IUnityValue.GetValue()
        {
            return value;
        }
        void IUnityValue.SetValue(object v)
        {
            value = (float[])v;
        }
    }


    public class UnitySingle : ScriptableObject, IUnityValue
    {
        [SerializeField]
        public float value;

        public UnitySingle()
        {

        }
        public UnitySingle(float v)
        {
            value = v;
        }

        object IUnityValue.GetValue()
        {
            return value;
        }
        /// <summary>
        /// Unboxing needs a boxed float exactly: a boxed int or double throws InvalidCastException,
        /// and null throws NullReferenceException.
        /// </summary>
        void IUnityValue.SetValue(object v)
        {
            value = (float)v;
        }
    }

    [Serializable]
    public class UnityStringArray : ScriptableObject, IUnityValue
    {
        [SerializeField]
        public string[] value;
        public UnityStringArray()
        {

        }
        public UnityStringArray(string[] v)
        {
            value = v;
        }

        object IUnityValue.GetValue()
        {
            return value;
        }
        void IUnityValue.SetValue(object v)
        {
            value = (string[])v;
        }
    }

	
    public class UnityString : ScriptableObject, IUnityValue
    {
        [SerializeField]
		public string value;//nullable

        public UnityString()
        {

        }
        public UnityString(string v)
        {
            value = v;
        }

        object IUnityValue.GetValue()
        {
            return value;
        }
        void IUnityValue.SetValue(object v)
        {
            value =(string)v;
        }
    }
}
