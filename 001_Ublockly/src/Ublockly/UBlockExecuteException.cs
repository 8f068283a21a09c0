/*
 * Exception types raised while blocks run. Each records the behaviour and block involved and
 * appends Util.GetBlockInfo's description to its message. The first type wraps another exception,
 * keeping it both as InnerException and in e; the error and warning types take a message instead.
 */
using System;
using Ublockly;

namespace Ublockly
{

    /// <summary>
    /// 积木运行时异常。用来定位堆栈。
    /// </summary>
    [System.Serializable]
    public class UBlockExecuteException : System.Exception
    {
        public UBlockBehaviour ubb;
        public UBlock block;
        public System.Exception e;

        /// <summary>
        /// The message joins the inner exception's type name, its message and the block
        /// description, for example NullReferenceException:... followed by the GameObject lines.
        /// </summary>
        public UBlockExecuteException(UBlockBehaviour ubb, UBlock block, System.Exception e)
            : base(e.GetType().Name + ":" + e.Message + "\n" + Util.GetBlockInfo(ubb, block), e)
        {
            this.ubb = ubb;
            this.block = block;
            this.e = e;
        }
        /// <summary>
        /// A deserialized instance gets only the base exception data; ubb, block and e stay null.
        /// </summary>
        protected UBlockExecuteException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }
    }

    [System.Serializable]
    public class UBlockExecuteErrorException : System.Exception
    {
        public UBlockBehaviour ubb;
        public UBlock block;

        public UBlockExecuteErrorException(UBlockBehaviour ubb, UBlock block, string msg)
            : base(msg + "\n" + Util.GetBlockInfo(ubb, block))
        {
            this.ubb = ubb;
            this.block = block;
        }
        /// <summary>
        /// Like the other serialization constructors, this one ignores its ubb argument and leaves
        /// ubb and block null.
        /// </summary>
        protected UBlockExecuteErrorException(UBlockBehaviour ubb, System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }
    }

    [System.Serializable]
    public class UBlockExecuteWarningException : System.Exception
    {
        public UBlockBehaviour ubb;
        public UBlock block;

        public UBlockExecuteWarningException(UBlockBehaviour ubb, UBlock block, string msg)
            : base(msg + "\n" + Util.GetBlockInfo(ubb, block))
        {
            this.ubb = ubb;
            this.block = block;
        }
        protected UBlockExecuteWarningException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }
    }
}
