/*
 * Long-running command block that starts a move through ObjectMapController.BeginMove along the
 * forward direction of the GameObject passed to RunInternal. RunInternal works as a small state
 * machine over isPlay: 0 starts a move, 1 waits while it is under way, and 2 finishes. It returns
 * true while the move lasts and false once it is done. BeginMove receives MoveOver as its
 * callback, and only MoveOver moves a non-camera object's state from 1 to 2. A LevelManager status
 * that is not Started resets the state.
 */
using System;
using UnityEngine;
using DORRITOR.Runtime;

namespace Ublockly.Block
{
    /// <summary>
    /// 移动游戏对象一段距离
    /// </summary>
    [Serializable]
    [Block(new [] { BlockAttribute.CrossFrameType.CSharp },BackGroundColor = 15, BlockOrder = 2, Category = "GameObject/GameObjectMove", env = BlockAttribute.ExecuteEnvironment.Common,
     ShowdowBlocksXML = "<value name=\"position\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>"
            + "<value name=\"speed\"><shadow type = \"Ublockly.Block.InputNumber\">" + "<field name = \"VALUE\">1</field></shadow></value>")]
    public class Vector3MoveTowards : Command
    {
        /// <summary>
        /// 坐标位置
        /// </summary>
        [SerializeField]
        [BlockField("position", 1)]
        public InputValue<float> position = null;
        /// <summary>
        /// 行动的速度
        /// </summary>
        [SerializeField]
        [BlockField("speed", 2)]
        public InputValue<float> speed = null;
        // These fields are runtime state kept on this block instance between calls. NonSerialized
        // keeps them out of saved block data, so they start at 0 or false.
        [NonSerialized]
        int isPlay;     //是否已经执行的一个flag
        [NonSerialized]
        bool isGo;      //是否走的一个flag
        [NonSerialized]
        bool isCamera;  //检测是否是摄像头
        [NonSerialized]
        int _speed;     //传过来具体的速度
        [NonSerialized]
        int _position;  //传过来具体的距离
        public Vector3MoveTowards()
        {
        }
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {          
            // Whenever the LevelManager status reports not Started, the state goes back to 0 and
            // the block finishes, so a later start begins a fresh move.
            var la = ubb.GetStatus<LevelManager>("LevelManager");
            if(!la.Started)
            {
                isPlay = 0;
                return false;
            }
            if (isPlay == 1)      //flag为1代表正在走并且走了
            {
                if(!isGo)         //如果isGo为false就是没有走
                {
                    // If an earlier BeginMove returned false, it is retried on each call with the
                    // stored distance and speed until it returns true.
                    isGo = go.GetComponent<ObjectMapController>().BeginMove(go.transform.forward, _position, _speed, MoveOver);
                }
                return true;      //一直为真在执行
            }

            if (isPlay == 2)      //flag为2代表停下
            {
                // Resetting to 0 lets the same block start a new move the next time it runs.
                isPlay = 0;      //让flag参数为0
                return false;     //false结束
            }
            //flag = 0走下面的。
            isPlay = 1;       //先进来给flag赋值为1
            if (isPlay == 1)      //flag==1表明正在走 
            {
                // Camera objects skip the move: the state becomes 2 and true is returned, so the
                // next call resets and returns false. The object must carry NameInit, and for
                // other objects ObjectMapController, for this path.
                if (go.GetComponent<NameInit>().objType == ObjType.Camera)
                {
                    isPlay = 2;
                }
                else
                {
                    isGo = false;   //先给isGo赋值false代表还没有走

                    //判断变量是否为空，为空给个默认参数0（速度or距离）
                    _position = (int)((position == null) ? 0f : position.Run(ubb));    //运行块返回值
                    // Distance is truncated to int before clamping; e.g. 2.7 becomes 2, -3 becomes
                    // 0, and 1500 becomes 1000.
                    _position = Mathf.Clamp(_position, 0, 1000);            //判断参数，取值为0-1000
                    _speed = (int)((speed == null) ? 0f : speed.Run(ubb));    //运行块返回值
                    // Speed follows the same rule; e.g. 45 becomes 30 and 0.5 becomes 0.
                    _speed = Mathf.Clamp(_speed, 0, 30);                    //判断参数，取值为0-30
                    isGo = go.GetComponent<ObjectMapController>().BeginMove(go.transform.forward, _position, _speed, MoveOver);

                }
                return true;     //在走的时候一直为true
            }
            return false;        //走完为false，执行下一个块
        }


        /// <summary>
        /// 移动结束的回调函数
        /// </summary>
        public void MoveOver()
        {
            // Runs when BeginMove's callback fires. The block notices on its next RunInternal
            // call, which then resets the state and returns false.
            isPlay = 2;    //告诉块我完成了，你下个块可以执行了。
        }
    }
}
