/*
 * Names an item's four corners, numbered clockwise from the bottom-left corner at zero.
 */
namespace SuperScrollView
{
    /// <summary>
    /// item的四个角
    /// </summary>
    public enum ItemCornerEnum
    {
        LeftBottom = 0,
        LeftTop = 1,
        RightTop = 2,
        RightBottom = 3,
    }
}
