/*
 * Camera blocks that act on the shared ObjectPool.objCamera and its CruiseCameraCtl once the level
 * has started. CameraCastRay and CameraStopCastRay start and stop the CameraRaycastTool singleton,
 * but only when the block runs on the camera object itself. CameraFollowMode makes the camera
 * follow the non-camera object running it, and CameraLookAt turns the camera toward the running
 * object. CameraRise and CameraSpeedRise are multi-frame: they issue an upward Move request,
 * return true while it runs, and finish when the controller calls MoveOver. Every block checks the
 * LevelManager status first and does nothing while the level is not started.
 */
using DORRITOR.Runtime;
using System.Collections.Generic;
using Ublockly;
using UnityEngine;

namespace DORRITOR
{
    /// <summary>
    /// Single-frame counterpart of CameraStopCastRay; a non-camera target or an unstarted level
    /// leaves the raycast tool untouched.
    /// </summary>
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.SingleFrame, BackGroundColor = 310, Category = "Actions", env = BlockAttribute.ExecuteEnvironment.game, ShowdowBlocksXML = "<value name=\"value\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    class CameraCastRay : Command
    {
        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");
            if (levelManager.Started)
            {
                if (go.GetComponent<NameInit>().objType == ObjType.Camera)
                {
                    Singleton<CameraRaycastTool>.Instance.StartRegardent();
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Event-style block with no previous or next connection that attaches the camera to the
    /// running object, with the dropdown choosing whether the camera also follows its rotation.
    /// </summary>
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.SingleFrame, BackGroundColor = 310,  InputInline = false,  Category = "Events", PreviousConnection = "null", nextStatement = "null", env = BlockAttribute.ExecuteEnvironment.game)]
    public class CameraFollowMode : Command
    {
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("mode", BlockFieldAttribute.FieldType.FIELD_INPUT, Control = BlockFieldAttribute.InputFieldControl.SELECT)]
        public string mode;
        #region 按钮下拉菜单
        /// <summary>
        /// The labels read "no follow rotation" for fixation and "follow rotation" for move; the
        /// keys are what RunInternal switches on.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> goName = new Dictionary<string, string>();
            goName.Add("fixation",  "不跟随旋转");
            goName.Add("move", "跟随旋转");

            return goName;
        }
        #endregion

        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");

            if (!levelManager.Started)
            {
                return false;
            }


            // The camera cannot follow itself, so only a non-camera object proceeds, and only if a
            // pooled camera exists; an unknown mode changes nothing.
            if (go.GetComponent<NameInit>().objType != ObjType.Camera)
            {
                
                if (ObjectPool.objCamera != null)
                {
                    switch (mode)
                    {
                        case "fixation":
                            //不跟随
                            ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().FollowObject(go.transform, false);
                            break;
                        case "move":
                            //跟随
                            ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().FollowObject(go.transform,true);
                            break;
                        default:
                            break;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Turns the pooled camera toward the running object's transform once per run; unlike
    /// CameraFollowMode, it does not check the object's type.
    /// </summary>
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.SingleFrame, BackGroundColor = 310, InputInline = false, Category = "Events", PreviousConnection = "null", nextStatement = "null", env = BlockAttribute.ExecuteEnvironment.game)]
    public class CameraLookAt : Command
    {
        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");

            if (!levelManager.Started)
            {
                return false;
            }


            if (ObjectPool.objCamera != null)
            {
                ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().LookAt(go.transform);
            }
            return false;
        }
    }

    /// <summary>
    /// Moves the camera up by a distance from the block input at a fixed speed of 3, staying active
    /// until MoveOver reports the end of the move.
    /// </summary>
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.MultiFrame, BackGroundColor = 310, Category = "Actions", env = BlockAttribute.ExecuteEnvironment.game, ShowdowBlocksXML = "<value name=\"value\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    class CameraRise : Command
    {
        /// <summary>
        /// Distance input; its float value is truncated toward zero when read, so 2.7 becomes a
        /// distance of 2.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("value", BlockFieldAttribute.FieldType.FIELD_INPUT)]
        public InputValue<float> value;
        [System.NonSerialized]
        int isPlay = 0;
        [System.NonSerialized]
        BlocklyState playState;
        /// <summary>
        /// The distance is captured on the first call and reused if a Wait state forces the Move
        /// request to be sent again.
        /// </summary>
        [System.NonSerialized]
        int dis = 0;
        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");

            if (!levelManager.Started)
            {
                return Exit();
            }

            // In stage 1, Wait re-sends the move with the stored dis, Skip ends the block, and
            // Play keeps it waiting with a true return.
            if (isPlay == 1)
            {
                switch (playState)
                {
                    case BlocklyState.Play:
                        break;
                    case BlocklyState.Wait:

                        playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().Move(Vector3.up, 3f, dis, MoveOver);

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
            // The block is marked pending before Move is called, so a MoveOver fired during that
            // call is not overwritten back to 1.
            isPlay = 1;
            if (isPlay == 1)
            {

                if (go.GetComponent<NameInit>().objType == ObjType.Camera)
                {
                    dis = (int)Value(value);

                    playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().Move(Vector3.up, 3f, dis, MoveOver);
                }
                else
                {
                    return Exit();
                }



                return true;
            }
            return Exit();
        }

        
        /// <summary>
        /// Passed to Move on every request; moving to stage 2 makes the next RunInternal call
        /// return false.
        /// </summary>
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

    /// <summary>
    /// Variant of CameraRise whose speed also comes from a block input instead of the fixed 3.
    /// </summary>
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.MultiFrame, BackGroundColor = 310, Category = "Actions", env = BlockAttribute.ExecuteEnvironment.game, ShowdowBlocksXML = "<value name=\"value\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    class CameraSpeedRise : Command
    {
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("value", BlockFieldAttribute.FieldType.FIELD_INPUT)]
        public InputValue<float> value;
        /// <summary>
        /// Speed input, truncated to an int and clamped to 0..30 before use.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("speed", BlockFieldAttribute.FieldType.FIELD_DROPDOWN)]
        public InputValue<float> speed;
        [System.NonSerialized]
        int isPlay = 0;
        [System.NonSerialized]
        BlocklyState playState;
        [System.NonSerialized]
        int dis = 0;
        [System.NonSerialized]
        int _speed = 0;
        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");
          

            if (!levelManager.Started)
            {
                return Exit();
            }

            if (isPlay == 1)
            {
                switch (playState)
                {
                    case BlocklyState.Play:
                        break;
                    case BlocklyState.Wait:

                        // A retry after Wait uses the same _speed as the first request.
                        playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().Move(Vector3.up, _speed, dis, MoveOver);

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
                // Resets to idle exactly as Exit does, so the next run starts fresh.
                isPlay = 0;
                return false;
            }
            isPlay = 1;
            if (isPlay == 1)
            {

                if (go.GetComponent<NameInit>().objType == ObjType.Camera)
                {
                    // Both inputs are truncated toward zero, so 12.9 gives 12.
                    dis = (int)Value(value);
                    _speed = (int)Value(speed);


                    // Out-of-range speeds are pinned, so 45 becomes 30 and -5 becomes 0; a speed
                    // of 0 is still sent to Move.
                    _speed = Mathf.Clamp(_speed, 0, 30);


                    playState = ObjectPool.objCamera.GetComponent<CruiseCameraCtl>().Move(Vector3.up, _speed, dis, MoveOver);
                }
                else
                {
                    return Exit();
                }



                return true;
            }
            return Exit();
        }


        /// <summary>
        /// Callback handed to Move; it marks the move as complete so the next call exits.
        /// </summary>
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

    /// <summary>
    /// Stops the raycasting that CameraCastRay started, under the same started-level and
    /// camera-object conditions.
    /// </summary>
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.SingleFrame, BackGroundColor = 310, Category = "Actions", env = BlockAttribute.ExecuteEnvironment.game, ShowdowBlocksXML = "<value name=\"value\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    class CameraStopCastRay : Command
    {
        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");

            if (levelManager.Started)
            {
                if (go.GetComponent<NameInit>().objType == ObjType.Camera)
                {
                    Singleton<CameraRaycastTool>.Instance.StopRegardent();
                }
            }
            return false;
        }
    }
}
