/*
 * Block definitions for time, text and string handling, plus two blocks that stand in for
 * unrecognized types and throw when run. Value blocks subclass InputValue<T> and return their
 * result from RunInternal, while commands subclass Command and act through Unity's Time or UI Text
 * APIs. Every block reads its connected inputs by calling Run(ubb) on them, and the string blocks
 * treat an unconnected slot as an empty string or 0. Positions taken by the string blocks are
 * 1-based, and fractional numbers are truncated by an int cast before reaching the .NET string
 * methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ublockly.Block
{
    /// <summary>
    /// Command that sets Time.timeScale from its number input. With no input connected the scale
    /// becomes 0, which freezes time-scaled updates and makes the DeltaTime block report 0.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Time", env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"value\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    public class SetTimeScale : Command
    {
        [SerializeField, BlockField("value", 1)]
        public InputValue<float> value;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            float float_value = value == null ? 0 : value.Run(ubb);
            Time.timeScale = float_value;
            return false;
        }
    }





    /// <summary>
    /// Command that throws an Exception whenever it is executed; it has a null category and carries
    /// the UnknownWarning extension.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, Extensions = new string[] { "Ublockly.UnknownBlock.UnknownWarning" })]

    class UnknowBlock : Command
    {
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            throw new Exception("Unknown Block Can't Execute.");
        }
    }

    /// <summary>
    /// Value counterpart of UnknowBlock for places where an input is expected; evaluating it throws
    /// in the same way.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = null, PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, Extensions = new string[] { "Ublockly.UnknownBlock.UnknownWarning" })]
    public class UnknowInputBlock : InputValue<object>
    {
        public override object RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            throw new Exception("Unknown Block Can't Execute.");
        }
    }

    /// <summary>
    /// Value block returning the preferred height of the UI Text on a GameObject, that is, the
    /// height the text needs for its current content and settings. In the editor the gameobject
    /// slot starts with a SelfGameObject shadow block.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Text", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class GetGameObjectTextHeight : InputValue<float>
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // An empty slot and a slot that evaluates to null both throw a plain Exception, each
            // with its own message.
            if (gameObject == null)
            {
                throw new Exception("游戏对象凹槽为空");
            }
            //shadowvalue必须运行shadow块才能得到值  因为值可能将发生改变
            GameObject tar = gameObject.Run(ubb);
            if (tar == null)
            {
                throw new Exception("游戏对象内容为空");
            }
            return tar.GetComponent<Text>().preferredHeight;
        }
    }

    /// <summary>
    /// Measures either dimension of a UI Text, picked from a dropdown, after the same null checks
    /// as GetGameObjectTextHeight.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Text", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class GetGameObjectTextHeightWidth : InputValue<float>
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        [SerializeField, BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;


        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            var dic = new Dictionary<string, string>();
            dic.Add("width", "宽");
            dic.Add("height", "高");
            return dic;
        }

        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new Exception("游戏对象凹槽为空");
            }
            //shadowvalue必须运行shadow块才能得到值  因为值可能将发生改变
            GameObject tar = gameObject.Run(ubb);
            if (tar == null)
            {
                throw new Exception("游戏对象内容为空");
            }
            // Keys other than width and height, including an unset valuename, return 0.
            switch (valuename)
            {
                case "width":
                    return tar.GetComponent<Text>().preferredWidth;
                case "height":
                    return tar.GetComponent<Text>().preferredHeight;
                default:
                    return 0;
            }


        }
    }

    /// <summary>
    /// Width counterpart of GetGameObjectTextHeight, reading the Text's preferredWidth after the
    /// same null checks.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Text", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class GetGameObjectTextWidth : InputValue<float>
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new Exception("游戏对象凹槽为空");
            }
            //shadowvalue必须运行shadow块才能得到值  因为值可能将发生改变
            GameObject tar = gameObject.Run(ubb);
            if (tar == null)
            {
                throw new Exception("游戏对象内容为空");
            }
            return tar.GetComponent<Text>().preferredWidth;
        }
    }

    /// <summary>
    /// Command that assigns a font to the UI Text on a GameObject. The font input is checked and
    /// run before the gameobject input, so when both are missing the font error is the one
    /// reported.
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Text", env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class SetGameObjectTextFont : Command
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        [SerializeField, BlockField("font", 2)]
        public InputValue<Font> font;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (font == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "字体未放入块");
            }
            Font tar = font.Run(ubb);
            if (tar == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到字体");
            }

            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject tar_gameObject = gameObject.Run(ubb);
            if (tar_gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            tar_gameObject.GetComponent<Text>().font = tar;
            return false;
        }
    }
    /// <summary>
    /// Value block that joins two inputs of any type into one string.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Text", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"A\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value><value name=\"B\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class StringContact : InputValue<String>
    {
        [SerializeField, BlockField("A", 1)]
        public InputValue<object> A;
        [SerializeField, BlockField("B", 2)]
        public InputValue<object> B;
        public override String RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // Convert.ToString turns numbers, bools or other objects into their text, and an
            // unconnected slot contributes an empty string; for example 3 and "px" give "3px".
            String a = Convert.ToString(A == null ? string.Empty : A.Run(ubb));
            // A null conversion result is replaced by an empty string, so both operands are always
            // real strings.
            a = a == null ? string.Empty : a;
            String b = Convert.ToString(B == null ? string.Empty : B.Run(ubb));
            b = b == null ? string.Empty : b;
            return a + b;
        }
    }


    /// <summary>
    /// Value block returning the character count of its text input as a float; an unconnected slot
    /// counts as an empty string, giving 0.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Text", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"A\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class StringLength : InputValue<float>
    {
        [SerializeField, BlockField("A", 1)]
        public InputValue<String> A;
        public override float RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            String a = A == null ? string.Empty : A.Run(ubb);
            return a.Length;
        }
    }

    /// <summary>
    /// Value block that removes characters from a string. start is a 1-based position, and end is
    /// used as a count of characters, not as an end position.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Text", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"A\"><shadow type=\"Ublockly.Block.InputString\" ><field name = \"VALUE\"></field></shadow></value><value name=\"start\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value><value name=\"end\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    public class StringRemove : InputValue<String>
    {
        [SerializeField, BlockField("A", 1)]
        public InputValue<String> A;
        [SerializeField, BlockField("start", 2)]
        public InputValue<float> start;
        [SerializeField, BlockField("end", 3)]
        public InputValue<float> end;
        public override string RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            float of_start = start == null ? 0 : start.Run(ubb);
            float of_end = end == null ? 0 : end.Run(ubb);
            String of_str = A == null ? string.Empty : A.Run(ubb);
            // A start beyond the string raises a warning exception, where StringSub raises an
            // error exception for the same case.
            if (of_start > of_str.Length)
            {
                throw new UBlockExecuteWarningException(ubb, this, "移除的位置超出字符串长度");
            }
            // A count that runs past the end is shortened to reach exactly the last character: in
            // "abcdef" with start 5 and count 10, 5+10-1=14 exceeds 6, so the count becomes
            // 6-5+1=2.
            if (of_start + of_end - 1 > of_str.Length)
            {
                of_end = of_str.Length - of_start + 1;
            }
            // The 1-based start becomes a 0-based index: "abcdef" with start 2 and count 3 gives
            // Remove(1, 3), which returns "aef".
            return of_str.Remove((int)of_start - 1, (int)of_end);
        }
    }

    /// <summary>
    /// Value block that replaces the single character at a 1-based position with the text from B,
    /// which may be longer, shorter or empty.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Text", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"A\"><shadow type=\"Ublockly.Block.InputString\" ><field name = \"VALUE\"></field></shadow></value><value name=\"start\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value><value name=\"end\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value><value name=\"B\"><shadow type=\"Ublockly.Block.InputString\" ><field name = \"VALUE\"></field></shadow></value>")]
    public class StringReplaceByPos : InputValue<string>
    {
        [SerializeField, BlockField("A", 1)]
        public InputValue<String> A;
        [SerializeField, BlockField("start", 2)]
        public InputValue<float> start;
        [SerializeField, BlockField("B", 3)]
        public InputValue<string> B;

        public override string RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            float of_pos = start == null ? 0 : start.Run(ubb);
            String of_re_str = B == null ? string.Empty : B.Run(ubb);
            String of_src_str = A == null ? string.Empty : A.Run(ubb);
            // A position beyond the string throws an error; a position equal to the length
            // replaces the last character.
            if (of_pos > of_src_str.Length)
            {
                throw new UBlockExecuteErrorException(ubb, this, "修改的位置超出字符串长度");
            }
            // Keeps the characters before the position, inserts B, and keeps everything after it:
            // "abcd" at position 2 with "XY" gives "a" + "XY" + "cd" = "aXYcd".
            String of_fin_str = of_src_str.Substring(0, (int)of_pos - 1) + of_re_str + of_src_str.Substring((int)of_pos, of_src_str.Length - (int)of_pos);
            return of_fin_str;
        }
    }

    /// <summary>
    /// Value block that splits text A on the whole string B, not on B's individual characters.
    /// StringSplitOptions.None keeps empty pieces, so "a,,b" split on "," gives three items: "a",
    /// "" and "b".
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Text", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"A\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value><value name=\"B\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class StringSplit : InputValue<String[]>
    {
        [SerializeField, BlockField("A", 1)]
        public InputValue<String> A;
        [SerializeField, BlockField("B", 2)]
        public InputValue<String> B;
        public override String[] RunInternal(GameObject go, UBlockBehaviour ubb)
        {

            String a = A == null ? string.Empty : A.Run(ubb);
            String b = B == null ? string.Empty : B.Run(ubb);
            return a.Split(new String[] { b }, System.StringSplitOptions.None);
        }

    }

    /// <summary>
    /// Value block returning part of a string. It follows the same 1-based start and count rules as
    /// StringRemove, but returns the chosen characters instead of what remains.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Text", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"A\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value><value name=\"start\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value><value name=\"end\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    public class StringSub : InputValue<string>
    {
        [SerializeField, BlockField("A", 1)]
        public InputValue<String> A;
        [SerializeField, BlockField("start", 2)]
        public InputValue<float> start;
        [SerializeField, BlockField("end", 3)]
        public InputValue<float> end;

        public override string RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            float of_start = start == null ? 0 : start.Run(ubb);
            float of_end = end == null ? 0 : end.Run(ubb);
            String of_str = A == null ? string.Empty : A.Run(ubb);
            // Start past the end is rejected; a count that runs past the end is cut back.
            if (of_start > of_str.Length)
            {
                throw new UBlockExecuteErrorException(ubb, this, "获取的位置超出字符串长度");
            }
            if (of_start + of_end - 1 > of_str.Length)
            {
                of_end = of_str.Length - of_start + 1;
            }
            // "abcdef" with start 2 and count 3 gives Substring(1, 3), which is "bcd"; after
            // clamping, start 5 and count 10 give "ef".
            return of_str.Substring((int)of_start - 1, (int)of_end);
        }
    }
    /// <summary>
    /// Value block returning its text in upper case; ToUpper without arguments follows the current
    /// culture's casing rules.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Text", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"A\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class StringUpper : InputValue<string>
    {
        [SerializeField, BlockField("A", 1)]
        public InputValue<String> A;
        public override String RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            String a = A == null ? string.Empty : A.Run(ubb);
            return a.ToUpper();
        }
    }


    /// <summary>
    /// Value block reporting Unity's Time.deltaTime, the scaled duration of the last frame, so it
    /// reflects any change made by SetTimeScale.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Time", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia)]
    public class DeltaTime : InputValue<float>
    {
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return Time.deltaTime;
        }
    }


    /// <summary>
    /// Value block reporting the number of frames since the game started; the integer count is
    /// returned as a float so it can feed number inputs.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Time", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia)]
    public class TimeFrameCount : InputValue<float>
    {
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return Time.frameCount;
        }
    }

}
