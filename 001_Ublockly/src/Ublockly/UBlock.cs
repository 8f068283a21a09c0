/*
 * Base for a block's runtime logic. Subclasses implement RunWithOutTypeCheck and call the
 * protected helpers to fire hooks. Each hook can be set both on the block and on the
 * UBlockBehaviour passed in. Before-run hooks fire the behaviour's first, while after-run,
 * exception and warning hooks fire the block's first. The hook fields are NonSerialized, so a
 * deserialized block starts with none set.
 */
using System;
using UnityEngine;
namespace Ublockly
{
    /// <summary>
    /// UBlock的子类对应一种积木
    /// 理解一个积木需要三个要素
    /// 1.积木的外观（通过BlockDef描述）
    /// 2.积木的逻辑（通过UBlock的子类描述）
    /// 3.两者的连接（通过UblockDefManager注册）
    /// 
    /// 一个简要的Ublock开发流程：
    /// 1.创建一个继承UBlock的类
    /// 2.实现相应的运行方法
    /// 3.注册至UBlockDefManager
    /// 4.测试
    /// 
    /// </summary>
    [Serializable]
    public abstract class UBlock : Identified
    {
        [NonSerialized]
        public UBlockBehaviour.BeforeBlockRun BeforeBlockRunCallback;

        [NonSerialized]
        public UBlockBehaviour.AfterBlockRun AfterBlockRunCallback;

        [NonSerialized]
        public UBlockBehaviour.OnException OnExceptionCallback;

        [NonSerialized]
        public UBlockBehaviour.OnException OnWarningCallback;

        public abstract object RunWithOutTypeCheck(UBlockBehaviour ubb);

        /// <summary>
        /// Unset hooks on either side are skipped, but ubb itself is dereferenced and must not be
        /// null.
        /// </summary>
        protected void CallBeforeBlockRunCallback(UBlockBehaviour ubb)
        {
            if (ubb.BeforeBlockRunCallback != null)
            {
                ubb.BeforeBlockRunCallback(this, ubb);
            }
            if (BeforeBlockRunCallback != null)
            {
                BeforeBlockRunCallback(this, ubb);
            }
        }

        protected void CallAfterBlockRunCallback(UBlockBehaviour ubb, object returnValue)
        {
            // Firing the block's own hook before the behaviour-wide one reverses the before-run
            // order.
            if (AfterBlockRunCallback != null)
            {
                AfterBlockRunCallback(this, ubb, returnValue);
            }
            if (ubb.AfterBlockRunCallback != null)
            {
                ubb.AfterBlockRunCallback(this, ubb, returnValue);
            }
        }

        protected void CallOnExceptionCallback(UBlockBehaviour ubb, Exception e)
        {
            if (OnExceptionCallback != null)
            {
                OnExceptionCallback(this, ubb, e);
            }
            if (ubb.OnExceptionCallback != null)
            {
                ubb.OnExceptionCallback(this, ubb, e);
            }
        }

        protected void CallOnWarningCallback(UBlockBehaviour ubb, Exception e)
        {
            // Warnings reuse the OnException delegate type, so a warning reaches handlers as an
            // Exception, just as an error does.
            if (OnWarningCallback != null)
            {
                OnWarningCallback(this, ubb, e);
            }
            if (ubb.OnWarningCallback != null)
            {
                ubb.OnWarningCallback(this, ubb, e);
            }
        }
    }
}
