/*
 * Value block that returns one axis of an object's local scale as a float, with the axis chosen by
 * the dropdown field valuename. The dropdown offers x, y and z, which match the switch cases in
 * RunInternal. An empty object slot or a null evaluated object raises an error exception.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject/3DGameObjectAttr", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 130,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)")]
    public class GetGameObjectScale : InputValue<float>
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;

        [SerializeField]
        [BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.DropdownMenu)]
        public string valuename;



        public GetGameObjectScale() : base() { }

        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> menu = new Dictionary<string, string>();
            menu.Add("x", "x");
            menu.Add("y", "y");
            menu.Add("z", "z");
            return menu;
        }

        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject target = gameobject.Run(ubb);
            if (target == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");
            }
            switch (valuename)
            {
                // localScale is relative to the parent: a child with local scale (2, 2, 2) under a
                // parent scaled (3, 3, 3) returns 2 here, although in the world it is six times
                // its base size.
                case "x":
                    return target.transform.localScale.x;
                case "y":
                    return target.transform.localScale.y;
                case "z":
                    return target.transform.localScale.z;
                // Any other valuename, null included, gives 0.
                default:
                    return 0f;
            }
        }
    }
}
