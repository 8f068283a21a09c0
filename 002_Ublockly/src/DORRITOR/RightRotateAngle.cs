/*
 * Action block that turns a non-camera object right through its ObjectMapController.Rotate and
 * waits for the RotateOver callback. isPlay keeps the phase across calls: 0 starts, and 1 returns
 * true while waiting, retrying Rotate on each call while isGo is false. 2 ends the block with
 * false on the next call. A Camera object skips the turn and finishes on the following call, and a
 * level that is not started resets isPlay.
 */
using System;
using DG.Tweening;
using Ublockly;
using UnityEngine;


namespace DORRITOR
{
    /// <summary>
    /// 向右旋转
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
    class RightRotateAngle : Command
    {
        [NonSerialized]
        private float steps = 0;
        [NonSerialized]
        private int isPlay = 0;

        [NonSerialized]
        private float angly;

        [NonSerialized]
        private bool isOver = true;
        [NonSerialized]
        private int direction;

        /// <summary>
        /// Result of the last Rotate request; false makes each waiting call send the request again.
        /// </summary>
        [NonSerialized]
        private bool isGo = false;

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
                    isGo = go.GetComponent<ObjectMapController>().Rotate(Vector2.right, RotateOver);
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
                    // Setting 2 directly means this call returns true and the next returns false,
                    // without any rotation.
                    isPlay = 2;
                }
                else
                {
                    isGo = false;

                    isGo = go.GetComponent<ObjectMapController>().Rotate(Vector2.right, RotateOver);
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

}
