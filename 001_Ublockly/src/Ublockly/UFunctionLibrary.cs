/*
 * Shared asset holding reusable functions and custom data types, which logics bind to and search
 * by SN. Each library gets a GUID-based SN on first enable and registers itself in the SNMap
 * resource so the SN manager can resolve it. Lookups are linear scans that return the first match,
 * or null for a null, empty or unknown key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly
{

    [CreateAssetMenu(fileName = "UFunctionLibrary.asset", menuName = "UBlockly/UBlockly Function Library", order = 2)]
    public class UFunctionLibrary : ScriptableObject, IWithSN
    {
        [SerializeField] public int version = 0;
        [SerializeField] public string libraryName = "New Library";
        [SerializeField] public string Comment = "";
        [SerializeField] private List<UFunction> Functions = new List<UFunction>();
        [SerializeField] private List<CustomDataType> CustomDataTypes = new List<CustomDataType>();

        [SerializeField] private string SN;


        /// <summary>
        /// On first enable only, assigns the SN and registers the library in the SNMap loaded from
        /// Resources as UBSNMap. That resource must be loadable for SetObject to be reached.
        /// </summary>
        public void OnEnable()
        {
            if (string.IsNullOrEmpty(SN))
            {
                SN = Guid.NewGuid().ToString();
                var load = Resources.Load<SNMap>("UBSNMap");
                load.SetObject(this);
                load.hideFlags = HideFlags.HideInInspector;
            }
        }

        public string GetSN()
        {
            return SN;
        }

        public List<UFunction> GetFunctions()
        {
            return Functions;
        }

        public UFunction GetFunctionByName(string fName)
        {
            if (string.IsNullOrEmpty(fName))
            {
                return null;
            }

            foreach (var f in Functions)
            {
                if (f.Name == fName)
                {
                    return f;
                }
            }


            return null;
        }


        public UFunction GetFunctionBySN(string sn)
        {
            if (string.IsNullOrEmpty(sn))
            {
                return null;
            }

            foreach (var f in Functions)
            {
                if (sn == f.GetSN())
                {
                    return f;
                }
            }


            return null;
        }

        public void AddFunction(UFunction f)
        {
            Functions.Add(f);
        }

        /// <summary>
        /// Removes and destroys the first function with this SN. Unknown SNs are ignored.
        /// </summary>
        public void RemoveFunctionBySN(string sn)
        {
            for (int i = 0; i < Functions.Count; i++)
            {
                var f = Functions[i];
                if (sn == f.GetSN())
                {
                    Functions.Remove(f);
                    DestroyImmediate(f, true);
                    return;
                }
            }
        }


        /// <summary>
        /// The function asset is destroyed even when it was not in the list.
        /// </summary>
        public void RemoveFunction(UFunction f)
        {
            Functions.Remove(f);
            DestroyImmediate(f, true);
        }


        public List<CustomDataType> GetCustomDataTypes()
        {
            return CustomDataTypes;
        }

        public CustomDataType GetCustomDataTypeByName(string cName)
        {
            if (string.IsNullOrEmpty(cName))
            {
                return null;
            }

            foreach (var c in CustomDataTypes)
            {
                if (cName == c.Name)
                {
                    return c;
                }
            }


            return null;
        }

        /// <summary>
        /// Used by Logic.GetCustomDataTypeInBindLibs and by UFunctionUtil.FindCustomDataType.
        /// </summary>
        public CustomDataType GetCustomDataTypeBySN(string sn)
        {
            if (string.IsNullOrEmpty(sn))
            {
                return null;
            }

            foreach (var c in CustomDataTypes)
            {
                if (sn == c.GetSN())
                {
                    return c;
                }
            }


            return null;
        }

        public void AddCustomDataType(CustomDataType c)
        {
            CustomDataTypes.Add(c);
        }

        /// <summary>
        /// Unlike function removal, the custom data type asset is only unlisted, not destroyed.
        /// </summary>
        public void RemoveCustomDataType(CustomDataType c)
        {
            CustomDataTypes.Remove(c);
        }
    }
}
