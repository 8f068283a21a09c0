/*
 * Reporter block that returns one world-space rotation angle of a game object, chosen from a
 * dropdown of x, y or z. The object comes from the plugged-in block, which the attribute's shadow
 * XML preloads with a SelfGameObject block.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/3DGameObjectAttr", BlockOrder = 70, nextStatement = null, PreviousConnection = null, 
        env = BlockAttribute.ExecuteEnvironment.Game ,ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)")]
    public class Get3DEulerXYZ : InputValue<float>
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;
        [SerializeField]
        [BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;

        public override System.Collections.Generic.Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
            dic.Add("x", "x");
            dic.Add("y", "y");
            dic.Add("z", "z");
            return dic;
        }
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Two failures are reported separately: no block plugged in, and a block that
            // evaluates to null.
            if (gameobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = this.gameobject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");
            }
            // Reads transform.rotation, the world rotation including parents, in degrees from 0 to
            // 360, so a local z angle of -30 under an unrotated parent returns 330. Any other
            // choice returns 0.
            switch (this.valuename)
            {
                case "x":
                    return go.transform.rotation.eulerAngles.x;
                case "y":
                    return go.transform.rotation.eulerAngles.y;
                case "z":
                    return go.transform.rotation.eulerAngles.z;
                default: return 0;
            }
        }
    }
}
