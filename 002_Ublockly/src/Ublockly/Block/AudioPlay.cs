/*
 * Starts playback of the AudioSource on a chosen GameObject, which defaults to the block's own
 * object through its shadow block; an empty slot or a null object throws.
 */
using System;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both, Category = "Audio",
        ShowdowBlocksXML =
        @"<value name=""gameobject""><shadow type = ""Ublockly.Block.SelfGameObject""></shadow></value>"
    )]
    public class AudioPlay : Command
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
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
            audioSource.Play();
            // Playback continues by itself after Play, so the command finishes at once with false
            // instead of asking to pause.
            return false;
        }
    }
}
