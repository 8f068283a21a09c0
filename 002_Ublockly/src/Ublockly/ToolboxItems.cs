/*
 * Groups the block type-name strings in nested classes, so callers write paths such as
 * ToolboxItems.Math.Number. GameObject gets its constant by inheriting from GameObjectItems.
 */
namespace Ublockly
{
    /// <summary>
    /// 工具箱里常用的阴影块: 块类型的全名
    /// </summary>
    public static class ToolboxItems
    {
        public const string Vector3 = "Ublockly.Block.InputVector3";
        public static class Math
        {
            public const string Number = "Ublockly.Block.InputNumber";
        }
        public static class Logic
        {
            public const string Boolean = "Ublockly.Block.InputBoolean";
        }
        public static class CoordinateSystem
        {
            public const string Local = "Ublockly.Block.InputCoordinateSystem";
        }
        public static class LineRender
        {
            public const string SelfLineRenderer = "Ublockly.Block.SelfLineRenderer";
        }
        /// <summary>
        /// This class is not static because a static class cannot be used as a base class.
        /// </summary>
        public class GameObjectItems
        {
            public const string GameObject = "Ublockly.Block.SelfGameObject";
        }
        // 嵌套类不能有和自己同名的成员, 常量从基类继承
        public class GameObject : GameObjectItems { }
    }
}
