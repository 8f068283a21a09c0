/*
 * Action block that turns the cruise camera by a number of degrees in a direction picked from a
 * dropdown, but only when it runs on an object whose NameInit type is Camera. isPlay carries the
 * phase across calls: 0 starts a rotation through CruiseCameraCtl.CameraRotate, and 1 returns true
 * while waiting. 2 is set by the MoveOver callback and makes the next call end with false. The
 * BlocklyState that CameraRotate returns steers the waiting phase: Wait issues the same rotation
 * again, and Skip ends the block.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ublockly;


namespace DORRITOR
{

    /// <summary>
    /// 摄像机左右运动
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
    class LeftRightRotate : Command
    {
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<float> value = null;

        [SerializeField]
        [BlockField("Direction", 2, Control = BlockFieldAttribute.InputFieldControl.OnlyDropdown)]
        public string direction;

        [NonSerialized]
        private Vector3 dir;
        [NonSerialized]

        private int dis;

        /// <summary>
        /// 0 means idle, 1 rotating and 2 finished by the callback; Exit puts it back to 0.
        /// </summary>
        [NonSerialized]
        private int isPlay = 0;

        [NonSerialized]

        BlocklyState playState = BlocklyState.Play;


        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            var DropDown = new Dictionary<string, string>();
            DropDown.Add("up", "向上");
            DropDown.Add("down", "向下");
            DropDown.Add("left", "向左");
            DropDown.Add("right", "向右");
            return DropDown;
        }


        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            if(!ls.Started)
            {
                // Stopping the level during a rotation resets isPlay and dis, so the next start
                // begins a new rotation.
                return Exit();
            }



            if(isPlay == 1)
            {
                switch(playState)
                {
                    case BlocklyState.Play:
                        break;
                    // Wait sends the stored dis and dir again, and the new return value replaces
                    // playState.
                    case BlocklyState.Wait:
                        {

                            //返回是摄像机控件还是对象控件
                            if(direction == "up" || direction == "down")
                            {
                                playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().CameraRotate(dis, dir, MoveOver);

                            }
                            else
                            {
                                playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().CameraRotate(dis, dir, MoveOver);
                            }

                        }
                        break;
                    case BlocklyState.Skip:
                        return Exit();

                    default:
                        break;
                }
                // Play and any other state keep the block running until MoveOver sets isPlay to 2.
                return true;
            }
            else if(isPlay == 2)
            {
                return Exit();
            }
            // Reaching this line means isPlay was 0, so this call starts a new rotation and the
            // check below always passes.
            isPlay = 1;//进入else if


            if(isPlay == 1)
            {
                // A direction outside the four keys leaves dir at its previous value.
                switch(direction)
                {
                    case "up":
                        dir = Vector3.up;

                        break;
                    case "down":
                        dir = -Vector3.up;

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
                    //摄像机的数值最大值为361
                    dis = (int)Value<float>(value);
                    dis = Mathf.Clamp(dis, 0, 361);

                    //返回是摄像机控件还是对象控件
                    if(direction == "up" || direction == "down")
                    {
                        playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().CameraRotate(dis, dir, MoveOver);

                    }
                    else
                    {
                        playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().CameraRotate(dis, dir, MoveOver);
                    }
                }
                else
                {
                    // A non-camera object ends the block at once without rotating anything.
                    return Exit();
                }
                return true;
            }
            return Exit();
        }

        public void MoveOver()
        {
            // Passed to CameraRotate as the completion callback; setting 2 makes the next
            // RunInternal call exit with false.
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
