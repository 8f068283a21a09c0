/*
 * Entry block that waits until the object's border collision reports an entering object whose
 * NameInit.actived list contains the name given by o. isPlay is 0 before subscribing, 1 while
 * subscribed to BorderColliderEvent and 2 after Enter finds a match. RunInternal returns true only
 * on the run after a match, then starts over; stopping the level unsubscribes and resets.
 */
using UnityEngine;
using Ublockly;
using System.Collections.Generic;
using System;
using DORRITOR.Runtime;

namespace DORRITOR
{
    [Serializable]
    [Block(Entry = true, PreviousConnection = null, nextStatement = "null", env = BlockAttribute.ExecuteEnvironment.CLIENT, CrossFrame = BlockAttribute.CrossFrameType.OPTIONS, BackGroundColor = 90)]
    public class TriggerEnter : Command
    {
        [SerializeField]
        [BlockField("value")]
        public InputValue<string> o;//碰撞对象的名字


        [NonSerialized]
        int isPlay = 0;

        [NonSerialized]
        ObjectMapController mapController;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");
            if (!levelManager.Started)
            {
                isPlay = 0;
                if (mapController != null)
                {
                    mapController.BorderColliderEvent -= Enter;
                }
                mapController = null;
                return false;
            }
            try
            {
                // While waiting each run returns false; only Enter moves the state on.
                if (isPlay == 1) { return false; }
                if (isPlay == 2)
                {
                    isPlay = 0;
                    mapController.BorderColliderEvent -= Enter;
                    mapController = null;
                    return true;
                }
                //执行
                if (isPlay == 0)
                {
                    // If the object has no ObjectMapController the += throws, the catch returns
                    // false and isPlay stays 0, so the next run tries again.
                    mapController = go.GetComponent<ObjectMapController>();
                    mapController.BorderColliderEvent += Enter;
                    isPlay = 1;
                }

                return false;
            }
            catch (Exception e)
            {
                return false;
            }


        }

        public void Enter()
        {
            if (mapController != null)
            {
                //检测是否某个物体碰撞到
                string targetName = Value<string>(o);
                List<Transform> List = mapController.EnterCollideList;
                for (int j = 0; j < List.Count; j++)
                {
                    NameInit enterobj = List[j].GetComponent<NameInit>();
                    // EnterCollideListState is read at the same index j as EnterCollideList; only
                    // entries whose state is 0 are checked.
                    if (enterobj.actived.Count > 0 && mapController.EnterCollideListState[j] == 0)
                    {
                        for (int k = 0; k < enterobj.actived.Count; k++)
                        {
                            if (enterobj.actived[k] == targetName)
                            {
                                UnityEngine.Debug.Log("触发chenggong");
                                // Unsubscribing here ignores further collisions until RunInternal
                                // reports this match and subscribes again.
                                mapController.BorderColliderEvent -= Enter;
                                isPlay = 2;
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
