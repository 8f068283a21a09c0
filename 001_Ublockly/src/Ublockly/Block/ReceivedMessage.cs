/*
 * Returns the message GetMessage yields for the evaluated title. It returns null when the title
 * input is missing or evaluates to null, and it remembers the title so Clean can clear its
 * messages.
 */
using System;
using SimpleJSON;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "Message", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.CLIENT, ShowdowBlocksXML = "<value name=\"Title\"><shadow type =\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    [MessageDrivenBlock]//标注该块是消息驱动的，这会让Logic在没有消息的情况下跳过这些块的执行
    [Serializable]
    public class ReceivedMessage : InputValue<UBMessage>, ICleanable
    {
        /// <summary>
        /// The field name "Title" must match the value name in the shadow XML above, which differs
        /// in case from the "TITLE" used by the other message blocks.
        /// </summary>
        [SerializeField,BlockField("Title", 1)]
        public InputValue<string> Title;

        [NonSerialized]
        string title;

        public void Clean(UBlockBehaviour ubb)
        {
            if (title != null)
                ubb.ClearMessages(title);
        }

        public override UBMessage RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (Title == null)
                return null;
            title = Title.Run(ubb);
            if (title == null)
                return null;
            return ubb.GetMessage(title);
        }
    }
}
