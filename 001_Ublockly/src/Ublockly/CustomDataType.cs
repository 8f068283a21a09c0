/*
 * Describes one user-defined struct type: a display name, a GUID-based SN, and its field list kept
 * as JSON text. Json parses that text on first read and caches the result. Writing JsonString
 * bumps version and drops the cache, so the next read parses again. The static lookups turn a long
 * SN such as CustomDataType:L1/T1 into the type held by library L1, found through the SN manager.
 */
using UnityEngine;
using System;
using Ublockly;
using SimpleJSON;

namespace Ublockly
{
    [System.Serializable]
    public class CustomDataType : IWithSN
    {
        /// <summary>
        /// Marks type names that refer to custom types; CustomData and the containers test names
        /// with StartsWith on this prefix.
        /// </summary>
        public const string CUSTOM_DATA_TYPE_PREFIX = "CustomDataType:";

        [SerializeField]
        public string Name;

        [SerializeField]
        string SN;

        [NonSerialized]
        JSONNode json;
        public JSONNode Json
        {
            // Assignments through Json are ignored; change the type through JsonString instead.
            set { }
            get
            {
                if (json == null)
                {
                    json = JSONNode.Parse(jsonString);
                }
                // Text that does not parse leaves an empty array in the cache, so the type behaves
                // as if it had no fields.
                if(json == null)
                {
                    Debug.Log("无法转换JSON：" + jsonString + " 类型:" + Name + " SN:" + SN);
                    json = new JSONArray();
                }
                return json;
            }
        }
        [SerializeField]
        string jsonString = "[]";

        [SerializeField]
        public int version = 0;

        public CustomDataType()
        {
            if (string.IsNullOrEmpty(SN))
            {
                SN = System.Guid.NewGuid().ToString();
            }
        }

        public override string ToString()
        {
            return Name + "(" + SN + "," + version + "):" + (Json == null ? "str:" + jsonString : Json.ToString());
        }

        public string JsonString
        {
            set
            {
                jsonString = value;
                version++;
                json = null;
            }
            get
            {
                return jsonString;
            }
        }

        public string GetSN()
        {
            return SN;
        }

        /// <summary>
        /// ctype is set before Init because Init needs the field list to write each default.
        /// </summary>
        public CustomData MakeDefaultValue()
        {
            CustomData cd = new CustomData();
            cd.typeSN = SN;
            cd.ctype = Json;
            cd.Init();
            return cd;
        }

        public static CustomDataType GetCustomDataTypeByLongSN(string longSN)
        {
            // Strips the prefix when present and then splits on '/'. A name without '/' throws
            // IndexOutOfRangeException at splitSN[1].
            if (longSN.StartsWith(CustomDataType.CUSTOM_DATA_TYPE_PREFIX))
            {
                longSN = longSN.Substring(CustomDataType.CUSTOM_DATA_TYPE_PREFIX.Length);
            }
            string[] splitSN = longSN.Split('/');
            string libSN = splitSN[0];
            string typeSN = splitSN[1];
            return GetCustomDataTypeBySN(libSN, typeSN);
        }

        public static CustomDataType GetCustomDataTypeBySN(string libSN, string typeSN)
        {
            UFunctionLibrary lib = UBlocklyManager.GetSNManager().GetObjectBySN<UFunctionLibrary>(libSN);
            CustomDataType type = lib.GetCustomDataTypeBySN(typeSN);
            if (type == null)
            {
                throw new System.Exception("找不到自定义类型:" + libSN +"/"+ typeSN);
            }
            return type;
        }
    }
}
