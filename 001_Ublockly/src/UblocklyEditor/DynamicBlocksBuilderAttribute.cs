using System;

namespace UblocklyEditor
{
    /// <summary>
    /// 动态Block构造者
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    class DynamicBlocksBuilderAttribute : Attribute
    {
        public string prefix;
    }
}
