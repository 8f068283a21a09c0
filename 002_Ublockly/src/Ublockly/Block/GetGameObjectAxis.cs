/*
 * Reporter block returning one of a game object's world-space direction vectors, chosen from a
 * dropdown named after colours. The object arrives through a plugged-in block, by default a
 * SelfGameObject shadow.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/3DGameObjectAttr", BlockOrder = 140, nextStatement = null, PreviousConnection = null, 
        env = BlockAttribute.ExecuteEnvironment.Game ,ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)")]
    public class GetGameObjectAxis : InputValue<Vector3>
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;
        [SerializeField]
        [BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;

        /// <summary>
        /// The keys are the strings the switch below compares against, so changing one needs the
        /// matching case changed too.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
            dic.Add("red", "红轴");
            dic.Add("green", "绿轴");
            dic.Add("blue", "蓝轴");
            return dic;
        }

        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = this.gameobject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");
            }
            // red, green and blue give transform.right, up and forward, the local x, y and z axes
            // as world-space unit vectors; an object turned 90 degrees about y has right equal to
            // (0, 0, -1). Anything else yields the zero vector.
            switch (this.valuename)
            {
                case "red":
                    return go.transform.right;
                case "green":
                    return go.transform.up;
                case "blue":
                    return go.transform.forward;
                default: return Vector3.zero;
            }
        }
    }
}
