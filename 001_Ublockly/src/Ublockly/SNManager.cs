/*
 * Resolves SN strings to Unity objects. SNManager loads the SNMap asset named UBSNMap from
 * Resources on construction, reloads it whenever its reference tests false, and forwards lookups
 * to it. SNMap keeps a serialized list of objects alongside a runtime dictionary. OnEnable
 * rebuilds the dictionary from the list, SetObject adds to the dictionary, and OnBeforeSerialize
 * writes the dictionary's values back into the list so additions are saved.
 */
using Ublockly;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;


namespace Ublockly
{
    public class SNManager
    {
        private SNMap SNMap;

        internal SNManager()
        {
            Check();
        }

        public SNMap Check()
        {
            // Unity's bool test on an Object is also false for a destroyed asset, which forces a
            // reload.
            if (!SNMap)
            {
                this.SNMap = Resources.Load<SNMap>("UBSNMap");
                if (!this.SNMap)
                {
                    throw new Exception("Can't find UBSNMap.");
                }
            }
            return SNMap;
        }

        /// <summary>
        /// A null or empty SN throws. An unknown SN logs a warning and returns null.
        /// </summary>
        public object GetObjectBySN(string sn)
        {
            if (string.IsNullOrEmpty(sn))
            {
                throw new ArgumentNullException("sn:" + sn);
            }
            Check();
            return SNMap.GetObject(sn);
        }

        /// <summary>
        /// Returns default(T) for an unknown SN or for an object of another type, so callers need
        /// to check for null.
        /// </summary>
        public T GetObjectBySN<T>(string sn)
        {
            if (string.IsNullOrEmpty(sn))
            {
                throw new ArgumentNullException("sn");
            }
            Check();
            return SNMap.GetObject<T>(sn);
        }

        public T[] GetAll<T>()
        {
            Check();
            return SNMap.GetAll<T>();
        }
    }

    //This class is used to manage all the ScriptableObjects in the project that implement IWithSN
    public class SNMap : ScriptableObject, ISerializationCallbackReceiver
    {
        // Use this for initialization
        void OnEnable()
        {
            // Null entries are skipped, and objects with an empty SN are skipped with a warning.
            // When two entries share an SN, the later one in the list wins.
            ObjMap.Clear();
            objects.ForEach(obj =>
            {
                if (obj)
                {
                    var sn = (obj as IWithSN).GetSN();
                    if (!string.IsNullOrEmpty(sn))
                    {
                        ObjMap[sn] = obj;
                    }
                    else
                    {
                        Debug.LogWarning("SN is null(" + obj.GetType() + ")");
                    }
                }
            });
        }

        /// <summary>
        /// Filters by runtime type, so T may be an interface such as IWithSN.
        /// </summary>
        internal T[] GetAll<T>()
        {
            var type = typeof(T);
            var list = new LinkedList<T>();
            foreach (var obj in ObjMap.Values)
            {
                if (null != obj && type.IsInstanceOfType(obj))
                {
                    list.AddLast((T)(object)obj);
                }
            }
            return list.ToArray();
        }
        [SerializeField]
        private List<UnityEngine.Object> objects = new List<UnityEngine.Object>(); //All the objects that have SNs

        /// <summary>
        /// This dictionary is not serialized; OnEnable refills it from objects.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, UnityEngine.Object> ObjMap = new Dictionary<string, UnityEngine.Object>();

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            objects = this.ObjMap.Values.ToList();
        }

        //Add an object to the map
        public void SetObject(IWithSN o)
        {
            if (o == null)
            {
                throw new ArgumentNullException("o");
            }
            var SN = o.GetSN();
            if (string.IsNullOrEmpty(SN))
            {
                throw new Exception("SN of " + o + " is null");
            }
            // When o is not a UnityEngine.Object, the cast gives null, and null is stored under
            // its SN.
            UnityEngine.Object uo = o as UnityEngine.Object;
            ObjMap[SN] = uo;
        }

        //Get an object from the map
        public object GetObject(string sn)
        {
            UnityEngine.Object result;
            if (!this.ObjMap.TryGetValue(sn, out result))
            {
                Debug.LogWarning("Can't find SN : " + sn);
            }
            return result;
        }

        public T GetObject<T>(string sn)
        {
            UnityEngine.Object result;
            if (!this.ObjMap.TryGetValue(sn, out result))
            {
                Debug.LogWarning("Can't find SN : " + sn + " request type:" + typeof(T).FullName);
                return default(T);
            }
            if (typeof(T).IsInstanceOfType(result))
            {
                return (T)(object)result;
            }
            else
            {
                Debug.LogWarning(sn + " type:" + result.GetType() + " request type:" + typeof(T).FullName);
                return default(T);
            }
        }
    }
}
