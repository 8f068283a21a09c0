/*
 * Subscribes to a task produced by the taskInput block and, once the task ends, writes the result
 * to the named variable and sends a message titled by msgTitle, so scripts can wait on that
 * message. The block itself returns at once; the work happens in a Callback object that captures
 * the behaviour, title, variable name and block.
 */
using SimpleJSON;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.Yes, Category = "System", BlockOrder = 1, ShowdowBlocksXML =
        "<value name=\"msgTitle\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
	[System.Serializable]
    internal class TaskSetVarAndSendMessage<T> : Command
    {

        [SerializeField,BlockField("taskInput", 1)]
        public InputValue<Task<T>> taskInput;

        [SerializeField, BlockField("VarName", 2)]
        public string VarName;

        [SerializeField, BlockField("msgTitle", 3)]
        public InputValue<string> msgTitle;


        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            if (taskInput == null)
                throw new UBlockExecuteWarningException(ubb, this, "未指定计划任务");
            if (string.IsNullOrWhiteSpace(VarName))
                throw new UBlockExecuteWarningException(ubb, this, "未指定变量名");
            Task<T> task = taskInput.Run(ubb);
            if (task == null)
                throw new UBlockExecuteWarningException(ubb, this, "计划任务为空");
            // ValueOrException evaluates the title input and is passed the text for an empty
            // title.
            string actionAfterComplete = ValueOrException(msgTitle, "消息为空");
            Callback callback = new Callback(ubb, actionAfterComplete, VarName, this);
            // Handlers are attached before the state check, so a task finishing later is caught
            // while one already finished is handled directly.
            task.OnComplete += callback.OnComplete;
            task.OnException += callback.OnFaulted;
            task.OnCancel += callback.OnCanceled;
            // 已经结束的任务不会再调回调, 现在就设变量发消息
            if (task.IsCompleted) callback.OnComplete(task.Result);
            else if (task.IsFaulted) callback.OnFaulted(task.Exception);
            else if (task.IsCanceled) callback.OnCanceled();
            return false; //do nothing
        }

        class Callback
        {
            UBlockBehaviour ubb;
            string msg;
            string VarName;
            TaskSetVarAndSendMessage<T> block;
            public Callback(UBlockBehaviour ubb, string msg, string VarName, TaskSetVarAndSendMessage<T> block)
            {
                this.ubb = ubb;
                this.msg = msg;
                this.VarName = VarName;
                this.block = block;
            }

            public void OnComplete(T v)
            {
                // A Task<int> finishing with 5 sets VarName to 5 before the message goes out.
                ubb.SetVariableValue(VarName, v);
                ubb.SendUblocklyMessage(msg);
            }
            public void OnCanceled()
            {
                
                // Cancellation leaves the variable unchanged and only sends the message.
                ubb.SendUblocklyMessage(msg);
            }
            public void OnFaulted(System.Exception e)
            {
                Debug.LogWarning(e);
                Debug.LogWarning(Util.GetBlockInfo(ubb, block));
                // A fault logs the exception and block location and sets the variable to null. The
                // message is sent on every outcome.
                ubb.SetVariableValue(VarName, null);
                ubb.SendUblocklyMessage(msg);
            }
        }
    }
}
