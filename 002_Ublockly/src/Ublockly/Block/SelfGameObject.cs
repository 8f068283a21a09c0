/*
 * Value block with no inputs that hands back the GameObject passed to RunInternal; several blocks
 * here name it as the default shadow for their object slot.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 返回伐码本身绑定的游戏对象
    /// </summary>
    [Serializable]
    [Block(new[] { BlockAttribute.CrossFrameType.LuaScript }, BlockOrder = 10, Category = "GameObject/3DGameObjectAttr", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Common)]
    public class SelfGameObject : InputValue<GameObject>
    {

		public SelfGameObject()
		{
		}

        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return o;
        }

    }
}
