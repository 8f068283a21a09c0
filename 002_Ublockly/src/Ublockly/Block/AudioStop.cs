/*
 * Stops the AudioSource on a chosen GameObject, which defaults through its shadow block to the
 * block's own object; an empty slot or a null object throws a plain exception.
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
    public class AudioStop : Command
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
            // Stop halts playback and rewinds, so a later Play on the same source starts the clip
            // from its beginning.
            audioSource.Stop();
            return false;
        }
    }
}
