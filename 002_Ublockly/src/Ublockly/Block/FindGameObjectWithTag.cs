/*
 * Provides a value block that yields one active GameObject carrying the tag produced by its tag
 * input, looked up with GameObject.FindWithTag.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 通过标签查找游戏对象
    /// </summary>
    [Serializable]
    [Block(new[] { BlockAttribute.CrossFrameType.LuaScript }, BlockOrder = 205, Category = "GameObject", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Common,
        ShowdowBlocksXML = "<value name=\"tag\"><shadow type = \"Ublockly.Block.InputString\">" +
            "<field name = \"VALUE\"></field></shadow></value>")]
    public class FindGameObjectWithTag : InputValue<GameObject>
    {
        /// <summary>
        /// 要查找的标记凹槽
        /// </summary>
        [SerializeField]
        [BlockField("tag", 1)]
        public InputValue<string> tag = null;

        public FindGameObjectWithTag() 
        {
        }

        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // An empty tag slot throws before lookup. FindWithTag itself returns null when no
            // object has the tag, and throws if the tag is not defined in the project.
            if (tag == null)
                throw new Exception("标签凹槽为空");
            return GameObject.FindWithTag(tag.Run(ubb));
        }
    }
}
