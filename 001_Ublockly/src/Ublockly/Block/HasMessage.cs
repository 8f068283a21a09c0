/*
 * Boolean block that reports whether the behaviour holds a message with the evaluated title,
 * without taking it. The title is remembered so Clean can later clear those messages.
 */
using SimpleJSON;
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "Message", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.CLIENT, ShowdowBlocksXML = "<value name=\"TITLE\"><shadow type =\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    [MessageDrivenBlock]
    public class HasMessage : InputValue<bool>, ICleanable
    {
        [SerializeField, BlockField("TITLE", 1)]
        public InputValue<string> value;

        /// <summary>
        /// Overwritten on each run, so Clean clears only the most recently evaluated title.
        /// </summary>
        [System.NonSerialized]
        string title = null;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (value == null)
                throw new UBlockExecuteWarningException(ubb, this, "未指定消息");
            title = value.Run(ubb);
            if (title == null)
                throw new UBlockExecuteWarningException(ubb, this, "指定的消息为空");
            return ubb.HasMessage(title);
        }

        public void Clean(UBlockBehaviour ubb)
        {
            // Before any run the title is null, and Clean does nothing.
            if (title != null)
                ubb.ClearMessages(title);
        }
    }
}
