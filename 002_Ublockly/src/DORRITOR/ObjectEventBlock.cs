/*
 * Camera-control blocks that act through the CruiseCameraCtl on ObjectPool.objCamera.
 * CameraStopFollow stops the camera following, but only when run from a non-camera object.
 * CameraStopLookAt cancels the camera's look-at from any object. Both act once per call after the
 * level has started and finish with false. LeftRightMove moves the camera a clamped distance at a
 * fixed speed of 3 along the forward or right axis of the CameraProjectionFollow singleton. Its
 * phases in isPlay are 0 to start, 1 returning true while waiting, and 2, set by MoveOver, to end
 * on the next call.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Ublockly;

namespace DORRITOR
{
    #region Events

    /// <summary>
    /// Play-time block with no inputs; it stops camera following while the level is started.
    /// </summary>
    [Block(
       ProjectConstants.BlockCFT.RunWhenPlay,
       BackGroundColor = 310,
       InputInline = false,
       Category = "Events",
       PreviousConnection = "null",
       nextStatement = "null",
       env = BlockAttribute.ExecuteEnvironment.Runtime
   )]
   [Serializable]
    public class CameraStopFollow : Command
    {
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            if(!ls.Started)
            {
                return false;
            }

            // The calling object must carry NameInit. When the block runs on the camera itself,
            // following is left unchanged, and with no objCamera registered it does nothing.
            if(go.GetComponent<NameInit>().objType != ObjType.Camera
               && ObjectPool.objCamera != null)
            {
                ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().StopFollow();
            }
            return false;
        }
    }

    /// <summary>
    /// Play-time block with no inputs; it cancels the camera's look-at while the level is started.
    /// </summary>
    [Block(
     ProjectConstants.BlockCFT.RunWhenPlay,
     BackGroundColor = 310,
     InputInline = false,
     Category = "Events",
     PreviousConnection = "null",
     nextStatement = "null",
     env = BlockAttribute.ExecuteEnvironment.Runtime
 )]
 [Serializable]
    public class CameraStopLookAt : Command
    {
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            if(!ls.Started)
            {
                return false;
            }

            // Without a registered objCamera, the block simply finishes.
            if(ObjectPool.objCamera != null)
            {
                ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().CancleLookAt();
            }

            return false;
        }
    }


    #endregion
}


//Assets\Scripts\Blockly\BlockAction\CameraGoForward.cs
namespace DORRITOR
{

    /// <summary>
    /// 向前移动
    /// </summary>

   [Block(
       ProjectConstants.BlockCFT.RunAtAnyTime,
       BackGroundColor = 310,
       Category = "Actions",
       env = BlockAttribute.ExecuteEnvironment.Runtime,
       ShowdowBlocksXML = "<value name=\"value\">" +
           "<shadow type = \"Ublockly.Block.InputNumber\">" +
               "<field name = \"VALUE\">1</field>" +
           "</shadow>" +
       "</value>"
   )]
   [Serializable]
    class LeftRightMove : Command
    {
        /// <summary>
        /// Distance input, truncated and clamped to 0..1000 when a move starts.
        /// </summary>
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<float> value = null;

        /// <summary>
        /// Dropdown key "forward", "backwards", "left" or "right", turned into an axis of the
        /// CameraProjectionFollow transform.
        /// </summary>
        [SerializeField]
        [BlockField("Direction", 2, Control = BlockFieldAttribute.InputFieldControl.OnlyDropdown)]
        public string direction;

        /// <summary>
        /// 0 means idle, 1 moving and 2 finished by MoveOver; Exit puts it back to 0.
        /// </summary>
        [NonSerialized]
        private int isPlay = 0;
        [NonSerialized]

        private Vector3 dir;
        [NonSerialized]

        private int dis;

        /// <summary>
        /// Last state returned by Move; only the waiting phase reads it.
        /// </summary>
        [NonSerialized]
        BlocklyState playState = BlocklyState.Play;


        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            var DropDown = new Dictionary<string, string>();
            DropDown.Add("forward", "向前");
            DropDown.Add("backwards", "向后");
            DropDown.Add("left", "向左");
            DropDown.Add("right", "向右");
            return DropDown;
        }

        /// <summary>
        /// 摄像机数值最大可以设置为1000
        /// 速度暂时固定为3
        /// </summary>
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            if(!ls.Started)
            {
                // Exit also zeroes dis, so a stopped move keeps nothing for the next start.
                return Exit();
            }


            if(isPlay == 1)
            {
                switch(playState)
                {
                    case BlocklyState.Play:
                        break;
                    case BlocklyState.Wait:
                        {

                            //返回是摄像机控件还是对象控件
                            playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().Move(dir, 3f, dis, MoveOver);
                        }
                        break;
                    case BlocklyState.Skip:
                        return Exit();

                    default:
                        break;
                }
                return true;
            }
            else if(isPlay == 2)
            {
                return Exit();
            }
            isPlay = 1;//进入else if


            if(isPlay == 1)
            {
                if(go.GetComponent<NameInit>().objType == ObjType.Camera)
                {
                    // The axes come from the CameraProjectionFollow transform at start, so
                    // "forward" means where that transform faced then; an unknown key leaves dir
                    // unchanged.
                    switch(direction)
                    {

                        case "forward":
                            dir = MonoSingleton<CameraProjectionFollow>.Instance.transform.forward;
                            break;
                        case "backwards":
                            dir = -MonoSingleton<CameraProjectionFollow>.Instance.transform.forward;
                            break;
                        case "left":
                            dir = -MonoSingleton<CameraProjectionFollow>.Instance.transform.right;
                            break;
                        case "right":
                            dir = MonoSingleton<CameraProjectionFollow>.Instance.transform.right;
                            break;
                        default:
                            break;
                    }


                    // Example: an input of 3.9 becomes 3, and 2000 is clamped to 1000.
                    dis = (int)Value<float>(value);
                    dis = Mathf.Clamp(dis, 0, 1000);
                    //返回是摄像机控件还是对象控件
                    playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().Move(dir, 3f, dis, MoveOver);
                }
                else
                {
                    // A non-camera object ends the block at once without moving.
                    return Exit();
                }
                return true;
            }
            return Exit();
        }

        public void MoveOver()
        {
            // Passed to Move as the completion callback; the next RunInternal call then exits with
            // false.
            isPlay = 2;//退出开始底部的call back
        }


        private bool Exit()
        {
            isPlay = 0;
            dis = 0;
            return false;
        }

    }

}
