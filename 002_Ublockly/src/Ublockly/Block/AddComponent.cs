/*
 * Adds a component, looked up by its full type name, to a game object chosen by another block.
 * RunInternal first checks that both input slots are filled, then evaluates each slot and checks
 * the result is not null; the first failure raises a warning exception. It then passes the
 * evaluated object and name to StaticRun. StaticRun resolves the name through the TypeManager
 * singleton and adds the resolved type to the object, raising an error exception when the name
 * cannot be resolved.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 向场景中的物体添加组件
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject", env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 100, 
        ShowdowBlocksXML = "<value name=\"TypeFullName\"><shadow type =\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class AddComponent : Command
    {
        [SerializeField]
        [BlockField("gameobj", 1)]
        public InputValue<GameObject> gameobj;

        [SerializeField]
        [BlockField("TypeFullName", 2)]
        public InputValue<string> TypeFullName;

        public AddComponent() : base() { }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {

            if (gameobj == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            if (TypeFullName == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "逻辑文件名未放入块");
            }

            // Both slots are checked for being filled before either is evaluated, so an empty name
            // slot is reported even when the object block would also fail.
            GameObject target = gameobj.Run(ubb);
            if (target == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到游戏对象");
            }

            string fileName = TypeFullName.Run(ubb);
            if (fileName == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到逻辑路径");
            }

            StaticRun(this, ubb, target, fileName);


            // Returns false on every run that gets this far; every failure leaves through one of
            // the exceptions above instead.
            return false;
        }


        /// <summary>
        /// Uses no instance fields, and _this and ubb serve only to build the exception. Every call
        /// asks Unity to add a new component, so running the block twice on the same object adds
        /// the type twice.
        /// </summary>
        public static Component StaticRun(UBlock _this, UBlockBehaviour ubb, GameObject target, string ComponentTypeFullName)
        {
            ScriptableTypeInfo ComponentType = TypeManager.GetInstance().FindTypeByFullName(ComponentTypeFullName);

            if (ComponentType == null)
            {
                throw new UBlockExecuteErrorException(ubb, _this, "无法加载Component类型 " + ComponentTypeFullName);
            }
            Component AddC = target.AddComponent(ComponentType.type);
            return AddC;
        }
    }
}
