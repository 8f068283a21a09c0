/*
 * Waits until a message with a given title is available, then stores it as the behaviour's
 * "CurrentMessage" status. The title is evaluated once and cached in msgTitle while waiting, so
 * later calls only poll GetMessage, returning true until a message arrives.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.Yes, Category = "Message", env = BlockAttribute.ExecuteEnvironment.CLIENT, ShowdowBlocksXML = "<value name=\"TITLE\"><shadow type =\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    [Serializable]
    public class WaitAndSetCurrentMessage : Command
    {
        [SerializeField]
        [BlockField("TITLE", 1)]
        public InputValue<string> value;

        private string msgTitle;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if(msgTitle == null)
            {
                if(value == null)
                {
                    throw new UBlockExecuteErrorException(ubb, this, "未设置消息标题");
                }

                msgTitle = value.Run(ubb);
                if(msgTitle == null)
                {
                    throw new UBlockExecuteErrorException(ubb, this, "消息标题为Null");
                }
            }

            UBMessage message = ubb.GetMessage(msgTitle);
            if(message == null)
            {
                return true;
            }

            // Clearing the cache makes the next run evaluate the title input again.
            msgTitle = null;

            ubb.SetStatus("CurrentMessage", message);
            return false;
        }
    }
}
