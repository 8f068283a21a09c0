/*
 * Action block that asks the ObjectMapController to stop moving and waits for its callback; isPlay
 * is 0 when idle, 1 while waiting, 2 after StopEvent fires.
 */
using System;
using UnityEngine;
using Ublockly;
using DORRITOR.Runtime;

namespace DORRITOR
{
    [Serializable]
    [Block(Category = "Actions", env = BlockAttribute.ExecuteEnvironment.CLIENT, CrossFrame = BlockAttribute.CrossFrameType.OPTIONS, BackGroundColor = 15)]
    class StopMove : Command
    {

        [NonSerialized]
        int isPlay = 0;
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {

            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");

            if (!levelManager.Started)
            {
                isPlay = 0;
                return false;
            }
            // Trace: run 1 moves 0 to 1, calls StopMove and returns true; later runs return true
            // while 1; after StopEvent the next run resets to 0 and returns false.
            if (isPlay == 1) { return true; }
            if (isPlay == 0)
            {
                isPlay = 1;
                go.GetComponent<ObjectMapController>().StopMove(new ObjectMapController.StopMoveOverCallBack(StopEvent));
                return true;
            }
            isPlay = 0;
            return false;
        }

        public void StopEvent()
        {
            isPlay = 2;
        }
    }
}
