/*
 * Builds one message from the evaluated title and attachment inputs and hands that same UBMessage
 * instance to SendUBMessageTo for every GameObject Resources can find, inactive ones included.
 */
using SimpleJSON;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "Message", ShowdowBlocksXML= "<value name=\"TITLE\"><shadow type =\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>" +
                                                                    "<value name=\"attachment\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    [System.Serializable]
    public class BroadcastSendMessage : Command
    {
        [SerializeField, BlockField("TITLE", 1)]
        public InputValue<string> Title;

        [SerializeField, BlockField("attachment", 2)]
        public InputValue<string> Attachment;

        public BroadcastSendMessage()
        {
        }

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // A missing title input raises a warning exception. A title input that evaluates to
            // null only logs a warning and skips sending.
            if (Title == null)
                throw new UBlockExecuteWarningException(ubb, this, "未指定消息");
            string title = Title.Run(ubb);
            if (title == null)
            {
                Debug.LogWarning("未发现标题内容" + Util.GetBlockInfo(ubb,this));
                return false; //do nothing
            }

            // With no attachment input, the attachment becomes an empty string.
            string attachment = (Attachment == null) ? "" : Attachment.Run(ubb);


            // The message carries the title, this block, the sender's logic, the running object go
            // as sender, and the attachment.
            UBMessage message = new UBMessage(title, this, ubb.logic, go,attachment);
            // Every loaded GameObject gets the call, so the cost of a broadcast grows with the
            // object count.
            GameObject[] allgos = Resources.FindObjectsOfTypeAll<GameObject>();//这个包括不活跃对象, Object.FindObjectsOfType<GameObject>()会忽略不活跃对象
            foreach (var targetgo in allgos)
            {
                ubb.SendUBMessageTo(targetgo, message);
            }
            return false; //do nothing
        }
    }
}
