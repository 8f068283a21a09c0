/*
 * Evaluates a title and pulls messages with that title off the behaviour until none remain.
 */
using SimpleJSON;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "Message", ShowdowBlocksXML =
        "<value name=\"TITLE\"><shadow type =\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    [System.Serializable]
    public class ClearMessagesByTitle : Command
    {
        [SerializeField,BlockField("TITLE", 1)]
        public InputValue<string> value;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // Both a missing input and a null title raise warning exceptions here.
            if (value == null)
                throw new UBlockExecuteWarningException(ubb, this, "未指定消息");
            string title = value.Run(ubb);
            if (title == null)
                throw new UBlockExecuteWarningException(ubb, this, "指定的消息为空");
            // The loop stops only when HasMessage turns false, so it depends on each GetMessage
            // call removing one matching message.
            while (ubb.HasMessage(title))
                ubb.GetMessage(title);
            return false; //do nothing
        }
    }
}
