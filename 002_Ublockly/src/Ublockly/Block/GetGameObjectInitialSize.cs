/*
 * Value block that reports one dimension of an object's collider as a float. The dropdown field
 * valuename picks width, height or depth, which RunInternal maps to the x, y or z of the size from
 * GetColliderSize. An empty object slot, a null evaluated object or an object without a Collider
 * raises an error exception.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject/3DGameObjectAttr", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 120,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)")]
    public class GetGameObjectInitialSize : InputValue<float>
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;

        [SerializeField]
        [BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.DropdownMenu)]
        public string valuename;


        public GetGameObjectInitialSize() : base() { }

        /// <summary>
        /// The keys are the exact strings RunInternal switches on; each value is the label paired
        /// with its key.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> menu = new Dictionary<string, string>();
            menu.Add("width", "宽");
            menu.Add("height", "高");
            menu.Add("depth", "深");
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
                case "width":
                    return GetColliderSize(target, ubb).x;
                case "height":
                    return GetColliderSize(target, ubb).y;
                case "depth":
                    return GetColliderSize(target, ubb).z;
                // Any valuename outside the three keys, null included, yields 0 without looking
                // for a collider.
                default:
                    return 0f;
            }
        }

        private Vector3 GetColliderSize(GameObject target, UBlockBehaviour ubb)
        {
            Collider collider = target.GetComponent<Collider>();
            if (collider == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象没有碰撞体");
            }
            // bounds is the world-space axis-aligned box, so scale and rotation count: a unit
            // BoxCollider on an object scaled (2, 1, 1) gives width 2, and turning it 90 degrees
            // about Y gives width 1 and depth 2.
            return collider.bounds.size;
        }
    }
}
