namespace SuperScrollView
{
    /// <summary>
    /// 当前snap status
    /// </summary>
    public enum SnapStatus
    {
        /// <summary>
        /// The states follow a fixed order: no target, then target set, then moving, then finished.
        /// </summary>
        NoTargetSet = 0, //没有设置任何目标
        TargetHasSet = 1, //目标值已经被设置
        SnapMoving = 2,//正在snap移动
        SnapMoveFinish = 3,//snap 移动已经结束
    }
}
