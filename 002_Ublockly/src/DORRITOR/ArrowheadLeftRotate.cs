/*
 * Multi-frame camera block that rotates the arrowhead on the CruiseCameraCtl to the left and
 * finishes only after the controller calls back. isPlay tracks progress across calls: 0 is idle, 1
 * is waiting on the rotation, and 2 is done after MoveOver fires; Exit resets it to 0 and returns
 * false. RunInternal returns true while the rotation is in progress, so it depends on being
 * invoked again on later frames. It ends at once if the level is not started or the target is not
 * the camera.
 */
using DORRITOR.Runtime;
using Ublockly;
using UnityEngine;

namespace DORRITOR
{
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.MultiFrame, BackGroundColor = 310, Category = "Actions", env = BlockAttribute.ExecuteEnvironment.game, ShowdowBlocksXML = "<value name=\"value\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    class ArrowheadLeftRotate : Command
    {
        [System.NonSerialized]
        int isPlay = 0;
        [System.NonSerialized]
        BlocklyState playState;

        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");

            if (!levelManager.Started)
            {
                return Exit();
            }

            // While pending, a Wait state re-issues the rotation request on each call until
            // another state comes back, Skip ends the block, and Play just keeps waiting.
            if (isPlay == 1)
            {
                switch (playState)
                {
                    case BlocklyState.Play:
                        break;
                    case BlocklyState.Wait:

                        playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().RotateTheArrowhead(Vector3.left, MoveOver);

                        break;
                    case BlocklyState.Skip:
                        return Exit();
                    default:
                        break;
                }
                return true;
            }
            else if (isPlay == 2)
            {
                return Exit();
            }
            isPlay = 1;
            if (isPlay == 1)
            {

                if(go.GetComponent<NameInit>().objType == ObjType.Camera)
                {
                    playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().RotateTheArrowhead(Vector3.left, MoveOver);
                }
                else
                {
                    return Exit();
                }



                return true;
            }
            return Exit();
        }


        public void MoveOver()
        {
            isPlay = 2;
        }

        bool Exit()
        {
            isPlay = 0;
            return false;
        }
    }
}
