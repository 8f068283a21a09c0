// Stand-in of UndoRedo (the level editor's command history): UR_CommandMgr keeps done commands and rolls the last one back.
using System.Collections.Generic;

namespace UndoRedo
{
    public interface UR_ICommand
    {
        bool Execute();
        bool Rollback();
    }

    public class UR_CommandMgr
    {
        static UR_CommandMgr instance;
        public static UR_CommandMgr Instance { get { return instance ?? (instance = new UR_CommandMgr()); } }

        readonly List<UR_ICommand> done = new List<UR_ICommand>();

        /// <summary>记下一条命令; 还没做过的先做.</summary>
        public void Add(UR_ICommand command, bool isAlreadyExecuted)
        {
            if (!isAlreadyExecuted && !command.Execute()) return;
            done.Add(command);
        }
        /// <summary>撤销最后一条.</summary>
        public void Undo()
        {
            if (done.Count == 0) return;
            var c = done[done.Count - 1];
            done.RemoveAt(done.Count - 1);
            c.Rollback();
        }
    }
}
