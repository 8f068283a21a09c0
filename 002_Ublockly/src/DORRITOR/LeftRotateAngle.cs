/*
 * Two action blocks that drive a non-camera object through its ObjectMapController and wait for a
 * completion callback. LeftRotateAngle asks Rotate to turn left. MoveStep asks BeginMove to move
 * the object along its forward vector by a clamped whole distance, with 3 as the third argument.
 * Both keep a phase in isPlay: 0 starts, 1 returns true while waiting, and 2 is set by the
 * callback and ends the block on the next call. On a Camera object, both finish on the next call
 * without acting.
 */
using System;
using Ublockly;
using UnityEngine;


namespace DORRITOR
{
    /// <summary>
    /// 向左旋转
    /// </summary>

    [Block(
        ProjectConstants.BlockCFT.WaitForCall,
        BackGroundColor = 15,
        Category = "Actions",
        env = BlockAttribute.ExecuteEnvironment.Runtime,
        ShowdowBlocksXML = "<value name=\"value\">" +
           "<shadow type = \"Ublockly.Block.InputNumber\">" +
               "<field name = \"VALUE\">1</field>" +
           "</shadow>" +
       "</value>"
   )]
    [Serializable]
    class LeftRotateAngle : Command
    {
        [NonSerialized]
        private float steps = 0;
        [NonSerialized]
        private int isPlay = 0;
        [NonSerialized]
        bool isOver = false;
        [NonSerialized]
        private float angly;

        [NonSerialized]
        private int direction;

        /// <summary>
        /// Result of the last Rotate request; while it is false, every waiting call sends the
        /// request again.
        /// </summary>
        [NonSerialized]
        private bool isGo = false;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            if(!ls.Started)
            {
                // Leaving the started state resets only isPlay, so the next start issues a fresh
                // Rotate.
                isPlay = 0;
                return false;
            }

            if(isPlay == 1)
            {

                if(!isGo)
                {
                    isGo = go.GetComponent<ObjectMapController>().Rotate(Vector2.left, RotateOver);
                }

                return true;
            }
            else if(isPlay == 2)
            {
                isPlay = 0;
                return false;
            }

            isPlay = 1;//进入else if


            if(isPlay == 1)
            {
                // A Camera object sets isPlay to 2 directly, so this call returns true and the
                // next one returns false.
                if(go.GetComponent<NameInit>().objType == ObjType.Camera)
                {
                    isPlay = 2;
                }
                else
                {
                    isGo = false;
                    // If Rotate returns false, the waiting branch above retries it on each later
                    // call.
                    isGo = go.GetComponent<ObjectMapController>().Rotate(Vector2.left, RotateOver);
                }


                return true;
            }
            return false;
        }


        /// <summary>
        /// Passed to Rotate as the callback; setting 2 makes the next RunInternal call return
        /// false.
        /// </summary>
        public void RotateOver()
        {
            isPlay = 2;//退出开始底部的call back
        }
    }

    /// <summary>
    /// 向前移动(按单位)
    /// </summary>
    [Block(
    ProjectConstants.BlockCFT.RunAtAnyTime,
    BackGroundColor = 15,
    Category = "Actions",
    env = BlockAttribute.ExecuteEnvironment.Runtime,
    ShowdowBlocksXML = "<value name=\"value\">" +
       "<shadow type = \"Ublockly.Block.InputNumber\">" +
           "<field name = \"VALUE\">1</field>" +
       "</shadow>" +
   "</value>"
)]
    [Serializable]
    class MoveStep : Command
    {

        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<float> value = null;

        [NonSerialized]
        private float steps = 0;
        [NonSerialized]
        private int isPlay = 0;

        [NonSerialized]
        private bool isGo = false;

        [NonSerialized]
        private int dis;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            if(!ls.Started)
            {
                isPlay = 0;
                return false;
            }

            if(isPlay == 1)
            {
                if(!isGo)
                {
                    // Retries reuse dis from the start call but read go.transform.forward again,
                    // so the direction follows the object's current facing.
                    isGo = go.GetComponent<ObjectMapController>().BeginMove(go.transform.forward, dis, 3, MoveOver);
                }
                return true;
            }
            else if(isPlay == 2)
            {
                isPlay = 0;
                return false;
            }

            isPlay = 1;//进入else if

            if(isPlay == 1)
            {
                if(go.GetComponent<NameInit>().objType == ObjType.Camera)
                {
                    isPlay = 2;
                }
                else
                {
                    isGo = false;
                    // Example: an input of 2.8 becomes 2, and 1500 is clamped to 1000.
                    dis = (int)Value<float>(value);
                    dis = Mathf.Clamp(dis, 0, 1000);
                    isGo = go.GetComponent<ObjectMapController>().BeginMove(go.transform.forward, dis, 3, MoveOver);
                }

                return true;
            }
            return false;
        }
        /// <summary>
        /// Passed to BeginMove as the callback; the next RunInternal call then ends the block with
        /// false.
        /// </summary>
        public void MoveOver()
        {
            isPlay = 2;//退出开始底部的call back
        }
    }


}
