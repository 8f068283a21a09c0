/*
 * Waits for a task given by an input and stores its outcome in a variable of the running
 * behaviour. The task is evaluated once and cached, and each call checks its state: while
 * unfinished the block returns true to be called again, and once finished it writes the result, or
 * null on cancel or fault, and returns false.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.Yes, Category = "System", BlockOrder = 1)]
    [Serializable]
    class WaitTaskAndSetVar<T> : Command
    {
        [SerializeField]
        [BlockField("taskInput", 1)]
        public InputValue<Task<T>> taskInput;

        [SerializeField]
        [BlockField("VarName", 2)]
        public string VarName;

        /// <summary>
        /// Cleared when the task finishes or an exception escapes, so the next run evaluates the
        /// input again.
        /// </summary>
        [NonSerialized]
        private Task<T> task;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            if (taskInput == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "未指定计划任务");
            }

            if(string.IsNullOrWhiteSpace(VarName))
            {
                throw new UBlockExecuteWarningException(ubb, this, "未指定变量名");
            }

            if (task == null)
            {
                task = taskInput.Run(ubb);
            }

            if(task == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "计划任务为空");
            }

            try
            {
                bool _ret = CheckTask(ubb);
                if(!_ret)
                {
                    task = null;
                }
                return _ret;
            }
            catch (Exception)
            {
                task = null;
                throw;
            }
        }

        private bool CheckTask(UBlockBehaviour ubb)
        {
            // Canceled and faulted are checked before IsCompleted, which is also true in those two
            // states, so only a task that ran to completion reaches Result.
            if (task.IsCanceled)
            {
                ubb.SetVariableValue(VarName, null);
                return false;
            }
            else if (task.IsFaulted)
            {
                // A faulted task logs its exception and the block's info as warnings rather than
                // throwing.
                Debug.LogWarning(task.Exception);
                Debug.LogWarning(Util.GetBlockInfo(ubb, this));
                ubb.SetVariableValue(VarName, null);
                return false;
            }
            else if (task.IsCompleted)
            {
                T result = task.Result;
                ubb.SetVariableValue(VarName, result);
                return false;
            }

            return true;
        }
    }
}
