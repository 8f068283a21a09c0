/*
 * Single-frame block that speaks the entered text with a male or female voice and continues
 * without waiting for playback. Once the level has started, it adds a TtsFunction component to the
 * running object on first use and keeps it for later runs. It then calls PlayAudioByText with no
 * completion callback.
 */
using DORRITOR.Runtime;
using System.Collections.Generic;
using Ublockly;
using UnityEngine;
using static Wit.BaiduAip.Speech.Tts;

namespace DORRITOR
{
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.SingleFrame, BackGroundColor = 290, InputInline = false, Category = "Events", PreviousConnection = "null", nextStatement = "null", env = BlockAttribute.ExecuteEnvironment.game)]
    public class TextToSpeech : Command
    {
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("value", BlockFieldAttribute.FieldType.FIELD_INPUT)]
        public string Value;
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("O", BlockFieldAttribute.FieldType.FIELD_DROPDOWN, Control = BlockFieldAttribute.InputFieldControl.SELECT)]
        public string o;
        /// <summary>
        /// Created lazily in RunInternal and not serialized, so while this reference is kept, the
        /// instance adds at most one component.
        /// </summary>
        [System.NonSerialized]
        TtsFunction tts;

        /// <summary>
        /// The keys man and woman select the pronouncer; the labels read "male voice" and "female
        /// voice".
        /// </summary>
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
                if (tts == null)
                {
                    tts = go.AddComponent<TtsFunction>();
                }

                // Any other selection plays nothing, though the component has already been added
                // by this point.
                switch (o)
                {
                    case "man":

                        tts.PlayAudioByText(Value, null, Pronouncer.Male);
                        break;
                    case "woman":

                        tts.PlayAudioByText(Value, null, Pronouncer.Female);
                        break;
                    default:
                        break;
                }
            }
            return false;
        }

    }
}
