/*
 * Provides a value block that yields the scene GameObject whose name matches the string from its
 * name input. It uses GameObject.Find, which returns null when nothing matches.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 通过名称查找游戏对象
    /// </summary>
    [Serializable]
    [Block(new[] { BlockAttribute.CrossFrameType.LuaScript }, BlockOrder = 202, Category ="GameObject", PreviousConnection = null, nextStatement =null, env =BlockAttribute.ExecuteEnvironment.Common,
        ShowdowBlocksXML = "<value name=\"name\"><shadow type = \"Ublockly.Block.InputString\">" +
            "<field name = \"VALUE\"></field></shadow></value>")]
    public class FindGameObjectWithName : InputValue<GameObject>
    {
        /// <summary>
        /// 要查找的标记名称
        /// </summary>
        [SerializeField]
        [BlockField("name", 1)]
        public InputValue<string> name = null;

        public FindGameObjectWithName()
        {
        }

        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // An empty name slot throws before any search. A failed match is not an error here; it
            // comes back as null for the consuming block to handle.
            if (name == null)
                throw new Exception("名称凹槽为空");
            return GameObject.Find(name.Run(ubb));
        }
    }
}
