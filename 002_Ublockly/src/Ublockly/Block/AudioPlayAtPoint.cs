/*
 * Loads an audio clip from Resources by path and plays it once at a world position, without
 * needing an AudioSource on any object. Missing inputs fall back to an empty path and to the world
 * origin.
 */
using System;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual, env = BlockAttribute.ExecuteEnvironment.Both, Category = "Audio",
        ShowdowBlocksXML = @"<value name=""position""><shadow type=""Ublockly.Block.InputVector3""></shadow><shadow type=""Ublockly.Block.InputVector3""><value name=""X""><shadow type=""Ublockly.Block.InputNumber""><field name=""VALUE"">0</field></shadow></value><value name=""Y""><shadow type=""Ublockly.Block.InputNumber""><field name=""VALUE"">0</field></shadow></value><value name=""Z""><shadow type=""Ublockly.Block.InputNumber""><field name=""VALUE"">0</field></shadow></value></shadow></value><value name=""path""><shadow type = ""Ublockly.Block.InputString""><field name = ""VALUE""></field></shadow></value>"
    )]
    public class AudioPlayAtPoint : Command
    {
        [SerializeField]
        [BlockField("position", 1)]
        public InputValue<Vector3> position;

        [SerializeField]
        [BlockField("path", 2)]
        public InputValue<string> path;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            string _path = path == null ? string.Empty : path.Run(ubb);
            Vector3 _position = position == null ? Vector3.zero : position.Run(ubb);
            // Resources.Load looks the path up relative to a Resources folder, without the file
            // extension; an unknown path or a non-audio asset gives null.
            AudioClip _clip = (AudioClip)Resources.Load(_path, typeof(AudioClip));

            if (_clip == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "输入的地址有误，无法播放音效");
            }
            // PlayClipAtPoint creates a temporary audio object at the position, and that object
            // removes itself when the clip ends.
            AudioSource.PlayClipAtPoint(_clip, _position);
            return false;
        }
    }
}
