using DORRITOR.Runtime;
using UnityEngine;

namespace CodeWorld
{
    /// <summary>
    /// 物体的图形化编程: 它的积木代码和工具箱. 选中的物体是积木界面正在编辑代码的那个 (current);
    /// 没有选中物体时是场景里的积木目标 (ShowBox). 代码是网页给的样子 (JSON 字符串, 带引号):
    /// 选中时交给网页 (ShowCode.LoadCode), 取消选中时从网页收回来 (ShowCode.GetCode).
    /// </summary>
    public class Blockly : MonoBehaviour
    {
        public string blocklyCode;
        public string toolBox;

        /// <summary>积木界面正在编辑代码的物体</summary>
        public static Blockly current;

        /// <summary>
        /// 初始化: 没有代码和工具箱时是空的
        /// </summary>
        public void Init()
        {
            if (blocklyCode == null)
            {
                blocklyCode = string.Empty;
            }
            if (toolBox == null)
            {
                toolBox = string.Empty;
            }
        }

        /// <summary>
        /// 物体被选中: 积木界面编辑它的代码, 动画下拉框是它的动画 (已经在编辑它: 不变; 网页上原来的代码先交回原来的物体)
        /// </summary>
        public void StartSelect()
        {
            if (current == this)
            {
                return;
            }
            if (current != null)
            {
                current.ExitSelect();
            }
            current = this;
            MonoSingleton<ShowCode>.Instance.LoadCode(this);
            // 网页的动画下拉框: 这个物体的动画
            MonoSingleton<BlocklyUIManager>.Instance.RefreshAnimList(gameObject, () => { });
        }

        /// <summary>
        /// 物体取消选中
        /// </summary>
        public void ExitSelect()
        {
            if (current == this)
            {
                MonoSingleton<ShowCode>.Instance.GetCode(this);
                current = null;
            }
        }

        /// <summary>
        /// 显示这个目标的框 (没有选中物体时积木界面编辑它)
        /// </summary>
        public void ShowBox()
        {
            StartSelect();
        }
    }
}

namespace CodeWorld.Framework
{
}
