/*
 * Optional extensions that hook onto a UBlockBehaviour's block-run callbacks in Init. BlockRunLog
 * writes enter and exit records tagged with the frame count. BlockRunTimeCost stops execution once
 * a frame's logic time passes a configured limit, and it warns about single blocks that take over
 * 500 ms.
 */
using System.Diagnostics;
using UnityEngine;

namespace Ublockly
{
    public interface IBlockBehaviourExt
    {
        void Init(UBlockBehaviour ubb);
    }
}

namespace Ublockly.UBlockBehaverDelegates
{
    public class BlockRunLog : IBlockBehaviourExt
    {
        public static void BeforeBlockRun(UBlock block, UBlockBehaviour ubb)
        {
            UBlocklyManager.BlockLogger.Log("BlockEnter",$"=====  Frame:{Time.frameCount}\nEnter Block\n{Util.GetBlockInfo(ubb, block)}");
        }

        internal static void AfterBlockRun(UBlock block, UBlockBehaviour ubb, object returnValue)
        {
            UBlocklyManager.BlockLogger.Log("BlockExit",$"=====  Frame:{Time.frameCount}\nExit Block\n{Util.GetBlockInfo(ubb, block)}\nReturn:{returnValue??"Null"}");
        }

        public void Init(UBlockBehaviour ubb)
        {
            // The channel switches are read only once, in Init, so enabling a channel later does
            // not affect a behaviour that is already set up.
            if (UBlocklyManager.BlockLogger.IsLogEnabled("BlockEnter"))
            {
                ubb.BeforeBlockRunCallback += BeforeBlockRun;
            }
            
            if (UBlocklyManager.BlockLogger.IsLogEnabled("BlockExit"))
            {
                ubb.AfterBlockRunCallback += AfterBlockRun;
            }
        }
    }

    /// <summary>
    /// 测试执行时间，如果执行时长超过指定的毫秒数就打断点
    /// </summary>
    public class BlockRunTimeCost : IBlockBehaviourExt
    {
        /// <summary>
        /// -1 means the config has not been read yet, and it is read on the first Init. A value of
        /// 0 (the default) turns the check off and is kept, while a negative value is read again on
        /// the next Init.
        /// </summary>
        public static int GlobalFrameTimeCostLimition = -1;
        private Stopwatch watch;

        public void BeforeBlockRun(UBlock block, UBlockBehaviour ubb)
        {
            // With a 200 ms limit and 250 ms already spent this frame, the editor is paused and a
            // timeout exception stops the block before it runs.
            if (ubb.LogicFrameElapsedWatch.ElapsedMilliseconds > GlobalFrameTimeCostLimition)
            {
                UnityEngine.Debug.Break();
                throw new UBlockExecuteTimeoutException(ubb, block,"一帧执行时间过长，停止执行。"+ubb.LogicFrameElapsedWatch.ElapsedMilliseconds+"/"+GlobalFrameTimeCostLimition);
            }
            watch = Stopwatch.StartNew();
            // AfterBlockRun removes this per-block subscription again, so the handlers do not pile
            // up across runs.
            block.AfterBlockRunCallback += AfterBlockRun;
        }

        private void AfterBlockRun(UBlock block, UBlockBehaviour ubb, object returnValue)
        {
            block.AfterBlockRunCallback -= AfterBlockRun;
            watch.Stop();
            double costMs = watch.ElapsedMilliseconds;
            if (costMs > 500)
            {
                UnityEngine.Debug.LogWarning("Block cost " + costMs+" Milliseconds\n"+Util.GetBlockInfo(ubb, block),ubb);
            }
        }

        public void Init(UBlockBehaviour ubb)
        {
            if(GlobalFrameTimeCostLimition<0)
            {
                GlobalFrameTimeCostLimition = UBlocklyManager.GetConfigManager().GetInt("GlobalFrameTimeout", 0);
            }
            if(GlobalFrameTimeCostLimition>0)
            { 
                ubb.BeforeBlockRunCallback += BeforeBlockRun;
            }
        }
    }
}
