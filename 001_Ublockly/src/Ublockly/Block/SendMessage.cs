/*
 * Sends one UBMessage, built from the evaluated title and attachment, to a single target
 * GameObject; the running object go is recorded as the sender.
 */
using SimpleJSON;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "Message", BlockOrder = 1, ShowdowBlocksXML = "<value name=\"TITLE\"><shadow type =\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>" +
        "<value name=\"attachment\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    [System.Serializable]
    public class SendMessage : Command
    {
        [SerializeField, BlockField("TARGET_OBJECT", 1)]
        public InputValue<GameObject> Target;

        [SerializeField, BlockField("TITLE", 2)]
        public InputValue<string> Title;

        [SerializeField, BlockField("attachment", 3)]
        public InputValue<string> Attachment;


        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // Missing title or target inputs throw warning exceptions; inputs that evaluate to
            // null only log and return.
            if (Title == null)
                throw new UBlockExecuteWarningException(ubb, this, "未设置消息");
            if (Target == null)
                throw new UBlockExecuteWarningException(ubb, this, "未设置发送对象");

            // The title is evaluated first, so the target input is not run when the title comes
            // back null.
            string title = Title.Run(ubb);
            if (title == null)
            {
                Debug.LogWarning("未发现标题内容" + Util.GetBlockInfo(ubb, this));
                return false; //do nothing
            }

            GameObject targetGO = Target.Run(ubb);
            if (targetGO == null)
            {
                Debug.LogWarning("未发现目标对象" + Util.GetBlockInfo(ubb, this));
                return false; //do nothing
            }

            // A missing attachment input becomes an empty string, as in BroadcastSendMessage.
            string attachment = (Attachment == null) ? "" : Attachment.Run(ubb);


            // Arguments follow the same order as in BroadcastSendMessage: title, this block, the
            // sender's logic, the sender object and the attachment.
            var uBMessage = new UBMessage(title, this, ubb.logic, go, attachment);
            ubb.SendUBMessageTo(targetGO, uBMessage);

            return false; //do nothing
        }
    }
}
