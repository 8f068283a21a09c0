/*
 * Reports the duration of the clip assigned to a GameObject's AudioSource. It checks the slot, the
 * object, the component and the clip in turn, and raises a block error at the first one that is
 * missing.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 获取音频长度 积木块
    /// </summary>
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, Category = "Audio"
        , BlockOrder = 60
        , PreviousConnection = null
        , nextStatement = null
        , env = BlockAttribute.ExecuteEnvironment.Both,
        ShowdowBlocksXML =
        @"<value name=""gameobject""><shadow type = ""Ublockly.Block.SelfGameObject""></shadow></value>"
        )]
    public class GetAudioLength : InputValue<float>
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }

            // The object input is evaluated only once here, and its result serves both component
            // lookups.
            GameObject aobject = gameObject.Run(ubb);
            if (aobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            if (aobject.GetComponent<AudioSource>() == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到音频(AudioSource)组件");
            }
            AudioSource aso = aobject.GetComponent<AudioSource>();
            if (aso.clip == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "音频(AudioSource)组件未指定音频剪辑");
            }
            // AudioClip.length is in seconds, for example 2.5 for a two-and-a-half-second sound,
            // whether or not the clip is playing.
            return aso.clip.length;
        }
    }
}
