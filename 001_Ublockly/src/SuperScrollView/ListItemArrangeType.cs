namespace SuperScrollView
{
    /// <summary>
    /// 列表的排列方式
    /// </summary>
    public enum ListItemArrangeType
    {
        //从上往下排列
        TopToBottom = 0,
        //从下往上排列
        BottomToTop = 1,
        //从做往右排列
        LeftToRight = 2,
        //从右往左排列
        RightToLeft = 3,
    }
}
