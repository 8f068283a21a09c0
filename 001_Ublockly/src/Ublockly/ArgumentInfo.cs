/*
 * Serializable ScriptableObject describing one method argument: its name, type name, whether it is
 * an array, and whether null is allowed.
 */
using System;
using UnityEngine;

namespace Ublockly
{
    /// <summary>
    /// 描述一个方法参数
    /// </summary>
    [Serializable]
    public class ArgumentInfo:ScriptableObject
    {
        [SerializeField]
        public string Name;
        [SerializeField]
        public string TypeName;
        [SerializeField]
        public bool IsArray=false;
        [SerializeField]
        public bool AllowNull=false;
    }
}
