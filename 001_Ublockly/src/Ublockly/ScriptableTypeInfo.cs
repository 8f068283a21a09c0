/*
 * Pairs a runtime Type with a display name, which defaults to the short type Name without
 * namespace, for example String for System.String.
 */
using System;

namespace Ublockly
{
    public class ScriptableTypeInfo
    {
        public Type type;
        public string name;

        internal ScriptableTypeInfo(Type type)
        {
            this.type = type;
            this.name = type.Name;
        }
        internal ScriptableTypeInfo(Type type,string name)
        {
            this.type = type;
            this.name = name;
        }
    }
}
