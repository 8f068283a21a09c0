/*
 * Multi-frame text-to-speech block that holds execution until the spoken text finishes. isPlayer
 * tracks the stage across calls: 0 idle, 1 playing, 2 ended after TtsFunction invokes PlayEnd.
 * RunInternal returns true while playing and false once playback has ended, resetting to 0. A
 * level that is not started also resets the stage and returns false.
 */
using DORRITOR.Runtime;
using System.Collections.Generic;
using Ublockly;
using UnityEngine;
using static Wit.BaiduAip.Speech.Tts;

namespace DORRITOR
{
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.MultiFrame, BackGroundColor = 290, InputInline = false,  Category = "Events", PreviousConnection = "null", nextStatement = "null", env = BlockAttribute.ExecuteEnvironment.game)]
    public class TextToSpeechThrough : Command
    {
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("value", BlockFieldAttribute.FieldType.FIELD_INPUT)]
        public string Value;
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("O", BlockFieldAttribute.FieldType.FIELD_DROPDOWN, Control = BlockFieldAttribute.InputFieldControl.SELECT)]
        public string o;
        /// <summary>
        /// Not serialized, so a freshly constructed instance starts at stage 0.
        /// </summary>
        [System.NonSerialized]
        int isPlayer;
        [System.NonSerialized]
        TtsFunction tts;
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> goName = new Dictionary<string, string>();
            goName.Add("man", "男声");
            goName.Add("woman", "女声");

            return goName;
        }

        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");
            if (levelManager.Started)
            {
                if (isPlayer == 1)
                {
                    return true;
                }
                else if (isPlayer == 2)
                {
                    isPlayer = 0;
                    return false;
                }
                else if (isPlayer == 0)
                {
                    // Set to 1 before PlayAudioByText, so a PlayEnd raised during that call keeps
                    // its value of 2.
                    isPlayer = 1;


                    if (tts == null)
                    {
                        tts = go.AddComponent<TtsFunction>();
                    }

                    switch (o)
                    {
                        case "man":

                            // PlayEnd is passed as the completion callback, which is what
                            // eventually moves the stage to 2.
                            tts.PlayAudioByText(Value, PlayEnd, Pronouncer.Male);
                            break;
                        case "woman":

                            tts.PlayAudioByText(Value, PlayEnd, Pronouncer.Female);
                            break;
                        default:
                            break;
                    }
                    return true;
                }
            }
            // Reached when the level is not started; clearing the stage means a later start begins
            // a new playback.
            isPlayer = 0;
            return false;
        }

        public void PlayEnd()
        {
            isPlayer = 2;
        }
    }
}
