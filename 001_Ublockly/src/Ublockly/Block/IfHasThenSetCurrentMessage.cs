/*
 * Fetches a message by evaluated title and, when one is returned, stores it as the
 * "CurrentMessage" status read by GetCurrentMessage and GetCurrentMessageAttachment, then returns
 * true.
 */
using SimpleJSON;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "Message", BlockOrder = 20, PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.CLIENT, ShowdowBlocksXML =
        "<value name=\"TITLE\"><shadow type =\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    [System.Serializable]
    [MessageDrivenBlock]//标注该块是消息驱动的，这会让Logic在没有消息的情况下跳过这些块的执行
    public class IfHasThenSetCurrentMessage : InputValue<bool>
    {
        [SerializeField,BlockField("TITLE", 1)]
        public InputValue<string> value;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Unlike HasMessage, missing inputs here raise error exceptions, not warning
            // exceptions.
            if (value == null)
                throw new UBlockExecuteErrorException(ubb, this, "未设置消息");
            string title = value.Run(ubb);
            if (title == null)
                throw new UBlockExecuteErrorException(ubb, this, "消息标题为空");
            UBMessage m = ubb.GetMessage(title);
            // With no message, the status is left as it was, so a previously stored message stays
            // current.
            if (m == null)
            {
                return false;
            }
            ubb.SetStatus<UBMessage>("CurrentMessage", m);
            return true;
        }
    }
}
