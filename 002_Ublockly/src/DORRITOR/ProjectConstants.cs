/*
 * Gives the cross-frame type of DORRITOR blocks under four names, and all four are the same value,
 * FollowSub.
 */
using Ublockly;

namespace DORRITOR
{
    /// <summary>
    /// 工程常量
    /// </summary>
    public static class ProjectConstants
    {
        /// <summary>
        /// DORRITOR 块的跨帧类型 (由软件自动推断)
        /// </summary>
        public static class BlockCFT
        {
            /// <summary>
            /// As const values, these are copied into each attribute that uses them when that code
            /// is compiled.
            /// </summary>
            public const BlockAttribute.CrossFrameType WaitForCall = BlockAttribute.CrossFrameType.FollowSub;
            public const BlockAttribute.CrossFrameType RunWhenPlay = BlockAttribute.CrossFrameType.FollowSub;
            public const BlockAttribute.CrossFrameType RunAtAnyTime = BlockAttribute.CrossFrameType.FollowSub;
            public const BlockAttribute.CrossFrameType RunWhenEnter = BlockAttribute.CrossFrameType.FollowSub;
        }
    }
}
