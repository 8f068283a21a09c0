/*
 * ObjTriggerEnter is an entry block that fires when an object whose NameInit buttomBGName matches
 * the string input shows up in the ObjectMapController enter list of the object it runs on. The
 * first call subscribes Enter to BorderColliderEvent and returns false. On a match, Enter
 * unsubscribes and sets isPlay to 2, so the next call returns true and resets to 0 for another
 * round. SetCollisionActive switches an object that has a Rigidbody between physical collision and
 * trigger-only mode.
 */
using System;
using System.Collections.Generic;
using Ublockly;
using UnityEngine;

namespace DORRITOR
{
    /// <summary>
    /// 物体到达指定地点
    /// </summary>
    [Block(
     ProjectConstants.BlockCFT.WaitForCall,
     BackGroundColor = 90,
     PreviousConnection = null,
     nextStatement = "null",
     env = BlockAttribute.ExecuteEnvironment.Runtime,
     Entry = true
 )]
    [Serializable]
    public class ObjTriggerEnter : Command
    {
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<string> o = null;

        /// <summary>
        /// 0 means idle, 1 subscribed and waiting, and 2 matched by Enter.
        /// </summary>
        [NonSerialized]

        private int isPlay = 0;

        /// <summary>
        /// Kept so the handler can be detached later; it is null whenever nothing is subscribed.
        /// </summary>
        [NonSerialized]
        ObjectMapController mapController;

        [NonSerialized]
        string nickname;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            if(!ls.Started)
            {
                // Leaving the started state unsubscribes Enter, so no handler stays attached into
                // the next start.
                isPlay = 0;
                if(mapController != null)
                {
                    mapController.BorderColliderEvent -= Enter;
                }
                mapController = null;

                return false;
            }
            try
            {
                if(isPlay == 1)
                {
                    // While waiting, only Enter can move the state forward.
                    return false;

                }
                else if(isPlay == 2)
                {
                    isPlay = 0;
                    mapController.BorderColliderEvent -= Enter;
                    mapController = null;

                    // Returns true once per match; the call after that subscribes again and starts
                    // a new round.
                    return true;


                }

                if(isPlay == 0)
                {
                    nickname = Value<string>(o);
                    mapController = go.GetComponent<ObjectMapController>();
                    mapController.BorderColliderEvent += Enter;
                    isPlay = 1;
                }
                return false;

            }
            catch(Exception)
            {
                return false;
            }

        }


        public void Enter()
        {
            if(mapController != null)
            {
                List<Transform> entiers = mapController.EnterCollideList;
                for(int i = 0; i < entiers.Count; i++)
                {
                    NameInit item = entiers[i].GetComponent<NameInit>();
                    // A match needs a non-Trigger object whose entry at the same index in
                    // EnterCollideListState is 0 and whose name equals nickname. The two lists are
                    // read by position, so they must stay in step.
                    if(item.objType != ObjType.Trigger && mapController.EnterCollideListState[i] == 0 && item.buttomBGName == nickname)
                    {
                        Debug.Log("触发chenggong");
                        mapController.BorderColliderEvent -= Enter;
                        isPlay = 2;
                        return;
                    }
                }
            }

        }

    }


    #region 事件类指令


    /// <summary>
    /// 设置是否产生碰撞的事件模型没有Kinematic~还是需要rigidbody
    /// </summary>
    [Block(
    ProjectConstants.BlockCFT.RunWhenPlay,
    BackGroundColor = 180,
    Category = "Actions",
    env = BlockAttribute.ExecuteEnvironment.Runtime,
    ShowdowBlocksXML = "<value name=\"value\">" +
       "<shadow type = \"Ublockly.Block.InputBoolean\">" +
           "<field name = \"VALUE\">TRUE</field>" +
       "</shadow>" +
   "</value>"
)]
    [Serializable]
    class SetCollisionActive : Command
    {
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<bool> value = null;

        /// <summary>
        /// Acts only after the level has started and when go has a Rigidbody: true restores normal
        /// physics collisions, and false makes the body kinematic and its collider a trigger.
        /// </summary>
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            var val = Value<bool>(value);
            var rigid = go.GetComponent<Rigidbody>();
            if(ls.Started && rigid != null)
            {
                if(!val)
                {
                    // go needs a Collider as well as the Rigidbody for these lines to work.
                    go.GetComponent<Rigidbody>().isKinematic = true;
                    go.GetComponent<Collider>().isTrigger = true;
                }
                else
                {
                    go.GetComponent<Rigidbody>().isKinematic = false;
                    go.GetComponent<Collider>().isTrigger = false;
                }
            }
            // Always finishes within one call.
            return false;
        }
    }
    #endregion
}
