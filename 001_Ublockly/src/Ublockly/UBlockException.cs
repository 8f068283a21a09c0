/*
 * Two serializable runtime exceptions that carry the block behaviour and block involved; the
 * timeout one appends block details from Util.GetBlockInfo to its message, the function-finished
 * one keeps the message unchanged.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace Ublockly {
    /// <summary>
    /// 运行时异常，如果某个积木在执行的时候超时，就抛出这个异常
    /// </summary>
    [System.Serializable]
    public class UBlockExecuteTimeoutException:System.Exception{

        public UBlockBehaviour ubb;
        public UBlock block;
        public UBlockExecuteTimeoutException(UBlockBehaviour ubb, UBlock block, string msg):base(msg+"\n"+Util.GetBlockInfo(ubb,block)){
            this.ubb=ubb;
            this.block=block;
        }
        /// <summary>
        /// This serialization constructor restores only base Exception data, so ubb and block are
        /// null on a deserialized instance.
        /// </summary>
        protected UBlockExecuteTimeoutException (SerializationInfo info,
        StreamingContext context) : base (info, context)
    {
    }
    }
    /// <summary>
    /// 运行时异常。当函数调用函数执行器的时候，为了能够结束ubb的执行逻辑，使用异常的方式退出
    /// </summary>
    [System.Serializable]
    public class UBlockFuncFinishedException:System.Exception{

        public UBlockBehaviour ubb;
        public UBlock block;
        public UBlockFuncFinishedException(UBlockBehaviour ubb, UBlock block, string msg):base(msg){
            this.ubb=ubb;
            this.block=block;
        }
        protected UBlockFuncFinishedException (SerializationInfo info,
        StreamingContext context) : base (info, context)
    {
    }
    }

}
