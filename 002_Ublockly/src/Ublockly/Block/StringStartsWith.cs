/*
 * Value block that is true when the STRING text begins with the STARTS text. An unwired input or a
 * null result gives false, and STARTS is not run when STRING is already null.
 */
using System;
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame,
        Category = "Text", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"STRING\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>" +
        "<value name=\"STARTS\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>",
        BlockOrder = 2 )]
    //MultiFrame 表示该块允许跨帧执行，即执行过程完成前停止块和动画，并且可以在之后恢复
    public class StringStartsWith : InputValue<bool>
    {
        
        [SerializeField, BlockField(order: 1, name: "STRING")]
        public InputValue<string> str;
        [SerializeField, BlockField(order: 2, name: "STARTS")]
        public InputValue<string> start;
        

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            string str1 = str == null ? null : str.Run(ubb);
            if (str1 == null)
            {
                return false;
            }
            string str2 = start == null ? null : start.Run(ubb);
            if (str2 == null)
            {
                return false;
            }
            // String.StartsWith(string) compares with the current culture. "hello" with "he" gives
            // true, and an empty prefix always gives true.
            return str1.StartsWith(str2);
        }
    }
}
