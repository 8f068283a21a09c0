/*
 * Action block that moves the cruise camera a clamped distance at a clamped speed in a direction
 * picked from a dropdown, only for objects whose NameInit type is Camera. isPlay keeps the phase
 * across calls: 0 starts a move through CruiseCameraCtl.Move, and 1 returns true while waiting. 2
 * is set by the MoveOver callback and ends the block on the next call. A Wait state from Move
 * requests the same move again, and Skip ends the block.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ublockly;


namespace DORRITOR
{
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
    class LeftRightSpeedMove : Command
    {
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<float> value = null;

        [SerializeField]
        [BlockField("speed", 2)]
        public InputValue<float> speed = null;

        [SerializeField]
        [BlockField("Direction", 3, Control = BlockFieldAttribute.InputFieldControl.OnlyDropdown)]
        public string direction;

        [NonSerialized]
        private int isPlay = 0;


        [NonSerialized]
        BlocklyState playState = BlocklyState.Play;

        [NonSerialized]
        private Vector3 dir;

        [NonSerialized]
        private int dis;


        /// <summary>
        /// Speed after truncation and clamping, kept so that a Wait retry reuses the same value.
        /// </summary>
        [NonSerialized]
        private int _speed;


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
        /// </summary>
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {

            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            if(!ls.Started)
            {
                // This Exit only resets isPlay; dis and _speed keep their old values but are
                // recomputed at the next start.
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
                            playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().Move(dir, _speed, dis, MoveOver);
                        }
                        break;
                    case BlocklyState.Skip:
                        // Skip resets the state and ends the block.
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
            // Reaching this line means isPlay was 0, so a new move starts here.
            isPlay = 1;//进入else if






            if(isPlay == 1)
            {
                // These are fixed world axes, not axes relative to where the camera faces; an
                // unknown key leaves dir unchanged.
                switch(direction)
                {

                    case "forward":
                        dir = Vector3.forward;
                        break;
                    case "backwards":
                        dir = -Vector3.forward;
                        break;
                    case "left":
                        dir = -Vector3.right;
                        break;
                    case "right":
                        dir = Vector3.right;
                        break;
                    default:
                        break;
                }

                if(go.GetComponent<NameInit>().objType == ObjType.Camera)
                {
                    // Example: a value of 12.9 and a speed of 45 give dis 12 and _speed 30;
                    // negative inputs become 0.
                    dis = (int)Value<float>(value);
                    dis = Mathf.Clamp(dis, 0, 1000);
                    _speed = (int)Value<float>(speed);
                    _speed = Mathf.Clamp(_speed, 0, 30);

                    //返回是摄像机控件还是对象控件
                    playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().Move(dir, _speed, dis, MoveOver);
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

            return false;
        }

    }
}
