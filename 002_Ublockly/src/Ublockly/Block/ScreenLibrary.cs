/*
 * Block definitions that a visual script runs to change screen rotation, orientation and
 * resolution, to test the running platform, and to pass messages between UBlockBehaviour
 * components. Each class pairs serialized input slots, marked with BlockField and filled from the
 * block graph, with a RunInternal override that evaluates those inputs through Run(ubb) and then
 * writes to Unity's Screen or Application API or sends messages. Dropdown blocks return a map from
 * GetDropdownMenu whose keys are stored in valuename and later matched by RunInternal's switch, so
 * a key and its case label must be renamed together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// Command that turns one of Unity's four autorotate permissions on or off, with the direction
    /// picked from the dropdown and the on/off value taken from the bool slot. Unity only consults
    /// these flags while Screen.orientation is AutoRotation, which SetScreenOrientation can set.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Screen", env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"bool\"><shadow type = \"Ublockly.Block.InputBoolean\"></shadow></value>")]
	public class SetScreenAutorotate : Command
    {
        /// <summary>
        /// Holds the dropdown key chosen in the editor; any value other than the four keys from
        /// GetDropdownMenu makes RunInternal change nothing.
        /// </summary>
        [SerializeField, BlockField("O", 1, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;
        [SerializeField, BlockField("bool", 2)]
        public InputValue<bool> _bool;


        /// <summary>
        /// Keys are what RunInternal matches on; values are the labels shown to the user.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            var dic = new Dictionary<string, string>();
            dic.Add("top", "朝上旋转");
            dic.Add("down", "朝下旋转");
            dic.Add("left", "朝左旋转");
            dic.Add("right", "朝右旋转");
            return dic;
        }
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // An unconnected bool slot reads as false, so a block with no value disables the
            // chosen direction rather than leaving it as it was.
            bool value = _bool == null ? false : _bool.Run(ubb);
            switch (valuename)
            {
                case "top":
                    {
                        Screen.autorotateToPortrait = value;
                        break;
                    }
                case "down":
                    {
                        Screen.autorotateToPortraitUpsideDown = value;
                        break;
                    }
                case "left":
                    {
                        Screen.autorotateToLandscapeLeft = value;
                        break;
                    }
                case "right":
                    {
                        Screen.autorotateToLandscapeRight = value;
                        break;
                    }
            }
            return false;
        }
    }


    /// <summary>
    /// Command that forces the screen into one fixed orientation, or back to auto-rotation, chosen
    /// from a five-entry dropdown.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Screen", env = BlockAttribute.ExecuteEnvironment.Dorvilia)]
    public class SetScreenOrientation : Command
    {
        [SerializeField, BlockField("O", 1, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;

        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            var dic = new Dictionary<string, string>();
            dic.Add("auto", "自动旋转");
            dic.Add("top", "竖屏朝上");
            dic.Add("down", "竖屏朝下");
            dic.Add("left", "横屏朝左");
            dic.Add("right", "横屏朝右");
            return dic;
        }
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            switch (valuename)
            {
                case "auto":
                    {
                        Screen.orientation = ScreenOrientation.AutoRotation;
                        break;
                    }
                case "top":
                    {
                        Screen.orientation = ScreenOrientation.Portrait;
                        break;
                    }
                case "down":
                    {
                        Screen.orientation = ScreenOrientation.PortraitUpsideDown;
                        break;
                    }
                case "left":
                    {
                        Screen.orientation = ScreenOrientation.LandscapeLeft;
                        break;
                    }
                case "right":
                    {
                        Screen.orientation = ScreenOrientation.LandscapeRight;
                        break;
                    }
                // Any key not in the menu, including a null valuename on a block that was never
                // set, falls back to AutoRotation, because a switch on a null string reaches
                // default.
                default:
                    {
                        Screen.orientation = ScreenOrientation.AutoRotation;
                        break;
                    }
            }
            return false;
        }
    }



    /// <summary>
    /// Boolean value block that reports whether the app runs on the platform picked in the
    /// dropdown. It compares Application.platform exactly, so the Windows editor and a Windows
    /// build count as different platforms: choosing WindowsPlayer yields false while testing in the
    /// editor.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "System", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia)]
    public class GetRuntimePlatform : InputValue<bool>
    {
        [SerializeField, BlockField("O", 1, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;


        static Dictionary<string, int> gz;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            switch (valuename)
            {
                case "WindowsPlayer":
                    return Application.platform == RuntimePlatform.WindowsPlayer;
                case "Android":
                    return Application.platform == RuntimePlatform.Android;
                case "IPhonePlayer":
                    return Application.platform == RuntimePlatform.IPhonePlayer;
                case "WebGLPlayer":
                    return Application.platform == RuntimePlatform.WebGLPlayer;
                case "WindowsEditor":
                    return Application.platform == RuntimePlatform.WindowsEditor;
                case "XboxOne":
                    return Application.platform == RuntimePlatform.XboxOne;
                case "PS4":
                    return Application.platform == RuntimePlatform.PS4;
                // Keys outside the menu give false instead of an error.
                default:
                    return false;
            }
        }

        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            var dic = new Dictionary<string, string>();
            dic.Add("WindowsPlayer", "Windows");
            dic.Add("Android", "Android");
            dic.Add("IPhonePlayer", "Iphone");
            dic.Add("WebGLPlayer", "Web");
            dic.Add("WindowsEditor", "Windows编辑器");
            dic.Add("XboxOne", "XboxOne");
            dic.Add("PS4", "PS4");
            return dic;
        }

    }


    /// <summary>
    /// Boolean value block that asks Unity whether the current platform counts as mobile; it has no
    /// inputs to configure.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "System", BackGroundColor = 0, PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Dorvilia)]
    public class IsMobile : InputValue<bool>
    {
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return Application.isMobilePlatform;
        }
    }

    /// <summary>
    /// Value block that evaluates its message input and returns the GameObject recorded as that
    /// message's sender.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, PreviousConnection = null, nextStatement = null, Category = "Message")]
    public class GetMessageSendGameObject : InputValue<GameObject>
    {
        [SerializeField, BlockField("message", 1)]
        public InputValue<UBMessage> message;
        public override GameObject RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            //shadowvalue必须运行shadow块才能得到值  因为值可能将发生改变
            UBMessage _mssage = message.Run(ubb);
            return _mssage.SenderGameObject;
        }
    }

    /// <summary>
    /// Command that builds one UBMessage from a title and an optional attachment and sends it to
    /// every UBlockBehaviour found on the target GameObject and its descendants.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "Message", BlockOrder = 10, ShowdowBlocksXML = "<value name=\"TITLE\"><shadow type =\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value><value name=\"attachment\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class SendMessageToChildren : Command
    {
        [SerializeField, BlockField("TARGET_OBJECT", 1)]
        public InputValue<GameObject> Target;
        [SerializeField, BlockField("TITLE", 2)]
        public InputValue<string> Title;
        [SerializeField, BlockField("attachment", 3)]
        public InputValue<string> Attachment;

        [SerializeField, BlockField("IncloudSelf", 4)]
        public bool IncloudSelf;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // An empty title or target slot is a graph error and throws, while a slot that
            // evaluates to null only logs a warning and sends nothing; the title is checked first
            // in both stages.
            if (Title == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未设置消息");
            }
            if (Target == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未设置发送对象");
            }

            string title = Title.Run(ubb);
            if (title == null)
            {
                Debug.LogWarning("未发现标题内容" + Util.GetBlockInfo(ubb, this));
                return false;
            }

            GameObject target = Target.Run(ubb);
            if (target == null)
            {
                Debug.LogWarning("未发现目标对象" + Util.GetBlockInfo(ubb, this));
                return false;
            }
            // With no attachment block connected, the message carries an empty string.
            string att = Attachment == null ? string.Empty : Attachment.Run(ubb);
            // A single message instance is created and handed to every recipient.
            UBMessage _message = new UBMessage(title, this, ubb.logic, go, att);
            // The search includes components on target itself and, by Unity's default, skips
            // inactive GameObjects.
            UBlockBehaviour[] allUBB = target.GetComponentsInChildren<UBlockBehaviour>();
            foreach (UBlockBehaviour ub in allUBB)
            {
                // The sending behaviour is skipped unless IncloudSelf is set. There is one send
                // per behaviour found, so a GameObject holding two UBlockBehaviour components is
                // addressed twice.
                if (ub != ubb || IncloudSelf)
                {
                    ubb.SendUBMessageTo(ub.gameObject, _message);
                }
            }
            return false;
        }
    }





    /// <summary>
    /// Command that resizes the game window. Both inputs default to 0 when unconnected and are
    /// truncated toward zero by the int cast, so 1280.9 by 720.5 becomes 1280 by 720; the third
    /// argument is always false, which requests windowed mode.
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, Category = "System", env = BlockAttribute.ExecuteEnvironment.Dorvilia, ShowdowBlocksXML = "<value name=\"width\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value><value name=\"height\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    public class ScreenSetResolution : Command
    {
        [SerializeField, BlockField("width", 1)]
        public InputValue<float> width;
        [SerializeField, BlockField("height", 2)]
        public InputValue<float> height;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            float of_width = width == null ? 0 : width.Run(ubb);
            float of_height = height == null ? 0 : height.Run(ubb);
            Screen.SetResolution((int)of_width, (int)of_height, false);
            return false;
        }
    }
}
