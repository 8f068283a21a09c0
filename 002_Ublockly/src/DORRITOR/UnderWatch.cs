/*
 * Entry block that registers the object it runs on, together with the float input, with the
 * CameraRaycastTool singleton. It fires once that tool calls RayWatch. While waiting in phase 1,
 * calls return false. After the callback sets 2, the next call returns true and resets to 0, so
 * the call after that registers a new check.
 */
using System;
using UnityEngine;
using Ublockly;


namespace DORRITOR
{
    /// <summary>
    /// 上下左右看
    /// </summary>
    [Block(
        ProjectConstants.BlockCFT.WaitForCall,
        BackGroundColor = 310,
         PreviousConnection = null,
         nextStatement = "null",
         env = BlockAttribute.ExecuteEnvironment.Runtime,
         Entry = true
     )]
    [Serializable]
    class UnderWatch : Command
    {
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<float> value = null;
        [NonSerialized]
        private int isPlay = 0;

        [NonSerialized]
        ObjectMapController mapController;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var ls = ubb.GetStatus<Runtime.LevelManager>("LevelManager");
            // The not-started reset applies only to non-camera objects; a Camera object keeps its
            // check running even when the level is not started.
            if(!ls.Started && go.GetComponent<NameInit>().objType != ObjType.Camera)
            {
                isPlay = 0;
                return false;
            }
            try
            {
                if(isPlay == 1)
                {
                    return false;
                }
                else if(isPlay == 2)
                {
                    isPlay = 0;
                    return true;
                }

                if(isPlay == 0)
                {
                    var s = Value<float>(value);
                    Singleton<CameraRaycastTool>.Instance.AddCheck(go, s, RayWatch);
                    isPlay = 1;
                }

                return false;

            }
            catch(Exception)
            {
                // An exception, for example from reading the input or from AddCheck, drops back to
                // phase 0, so the next call tries to register again.
                isPlay = 0;
                return false;
            }

        }

        private void RayWatch()
        {
            isPlay = 2;
        }






    }


}
