/*
 * Action block that shows a speech bubble with the VALUE text and the object's NameInit image
 * path, and keeps returning true until the bubble reports it is done or the level stops.
 */
using UnityEngine;
using Ublockly;
using UnityEngine.UI;
using System;
using DORRITOR.Runtime;

namespace DORRITOR
{
    [Serializable]
    [Block(Category = "Actions", env = BlockAttribute.ExecuteEnvironment.CLIENT, CrossFrame = BlockAttribute.CrossFrameType.OPTIONS, BackGroundColor = 180)]
    public class SpeakBubble : Command
    {
        [SerializeField]
        [BlockField("VALUE")]
        public string value;

        [NonSerialized]
        private bool isPlay = false;

        [NonSerialized]
        private BubblePanel bubble;
        
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");

            // Cleared on finish, so the next run shows the bubble again.
            if (!isPlay)
            {
                isPlay = true;
                bubble = UnityEngine.Object.FindObjectOfType<BubblePanel>();
                bubble.Show(value, go.GetComponent<NameInit>()._imagePath);
            }
            // The started check comes after showing, so even with the level stopped the bubble is
            // shown once and the block ends on that same run.
            if (bubble.SpeckOver() || !levelManager.Started)
            {
                bubble = null;
                isPlay = false;
                return false;
            }
            return true;
        }
    }


}
