/*
 * Sets whether the AudioSource on a chosen GameObject repeats its clip, taking the flag from a
 * boolean input that defaults to false when its slot is empty.
 */
using System;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both, Category = "Audio",
        ShowdowBlocksXML =
        @"<value name=""gameobject""><shadow type = ""Ublockly.Block.SelfGameObject""></shadow></value><value name=""loop""><shadow type = ""Ublockly.Block.InputBoolean""></shadow></value>"
    )]
    public class AudioSetLoop : Command
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        [SerializeField]
        [BlockField("loop", 2)]
        public InputValue<bool> loop;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // The loop input is evaluated before the object checks, so it still runs even when an
            // empty object slot then throws.
            bool _loop = loop == null ? false : loop.Run(ubb);
            if (gameObject == null)
            {
                throw new Exception("游戏对象凹槽为空");
            }
            GameObject aobject = gameObject.Run(ubb);
            if (aobject == null)
            {
                throw new Exception("游戏对象内容为空");
            }
            AudioSource audioSource = aobject.GetComponent<AudioSource>();
            // Changing loop affects current and later playback but neither starts nor stops the
            // source.
            audioSource.loop = _loop;
            return false;
        }
    }
}
