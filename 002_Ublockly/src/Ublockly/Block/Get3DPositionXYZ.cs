/*
 * Reporter block returning one world-space coordinate of a game object, with x, y or z picked from
 * a dropdown; the object input is preset with a SelfGameObject shadow block.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/3DGameObjectAttr", BlockOrder = 60, nextStatement = null, PreviousConnection = null, 
        env = BlockAttribute.ExecuteEnvironment.Game ,ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)")]
    public class Get3DPositionXYZ : InputValue<float>
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;
        [SerializeField]
        [BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;

        /// <summary>
        /// The menu is fixed and ignores both arguments, and its keys are exactly the cases matched
        /// in RunInternal.
        /// </summary>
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
            // An input must be attached, and it must evaluate to a real object, before any
            // coordinate is read.
            if (gameobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "三维向量未放入块");
            }
            GameObject go = this.gameobject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到三维向量");
            }
            // transform.position is in world space, so a child at local x 2 under an unrotated,
            // unscaled parent at x 5 reports 7. Unknown choices give 0.
            switch (this.valuename)
            {
                case "x":
                    return go.transform.position.x;
                case "y":
                    return go.transform.position.y;
                case "z":
                    return go.transform.position.z;
                default: return 0;
            }
        }
    }
}
