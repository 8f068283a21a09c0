using System;

namespace UblocklyEditor
{
    /// <summary>
    /// 动态Block构造者
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    class DynamicBlocksBuilderAttribute : System.Attribute
    {
        /// <summary>
        /// This is the block type prefix the builder handles. Most builders strip it with Substring
        /// to get a name.
        /// </summary>
        public string prefix;
    }
}
