/*
 * Per-loop record that holds only an interrupt condition, null by default.
 */
namespace Ublockly
{
    /// <summary>
    /// 循环堆栈，每处在布尔条件为真的循环一次，就会有一个LoopStack实例，保存循环条件、循环控制变量，可以在块主体中使用BlockGetter引用已存在的循环变量
    /// </summary>
    public class LoopStack {
        public string InterruptCondition=null;
    }
}
