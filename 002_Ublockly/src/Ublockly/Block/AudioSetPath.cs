/*
 * Replaces the clip on a GameObject's AudioSource with one loaded from Resources by path, without
 * starting playback, so a separate play block is needed to hear it.
 */
using System;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both, Category = "Audio",
        ShowdowBlocksXML =
        @"<value name=""gameobject""><shadow type = ""Ublockly.Block.SelfGameObject""></shadow></value><value name=""path""><shadow type = ""Ublockly.Block.InputString""><field name = ""VALUE""></field></shadow></value>"
    )]
    public class AudioSetPath : Command
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        [SerializeField]
        [BlockField("path", 2)]
        public InputValue<string> path;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // An empty path slot falls back to an empty string rather than throwing, and the path
            // is read before the object checks.
            string _path = path == null ? string.Empty : path.Run(ubb);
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
            AudioClip _clip = (AudioClip)Resources.Load(_path, typeof(AudioClip));

            if (_clip == null)
            {
                // The warning is raised before the assignment, so a bad path leaves the previously
                // assigned clip in place.
                throw new UBlockExecuteWarningException(ubb, this, "输入的地址有误，无法播放音效");
            }
            audioSource.clip = _clip;
            return false;
        }
    }
}
