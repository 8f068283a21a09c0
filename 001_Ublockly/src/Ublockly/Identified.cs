/*
 * A serializable holder of a string id. ToString prints the runtime type name and id, for example
 * Foo [ x1 ].
 */
using System;
using Ublockly;

namespace Ublockly
{
    /// <summary>
    /// 有id的对象
    /// </summary>
    [System.Serializable]
    public class Identified
    {
        [UnityEngine.SerializeField]
        public string id;
        public override string ToString()
        {
            return this.GetType().Name + " [ " + id + " ]";
        }
    }
}
