/*
 * Value-block form of adding a component: it adds a component named by its full type name to a
 * chosen object and returns that new component as the block's value. RunInternal makes the same
 * slot and value checks as the command form, each failure raising a warning exception, and passes
 * the evaluated object and name to StaticRun. StaticRun resolves the type through the TypeManager
 * singleton, raises an error exception when the name is unknown, adds the component and casts it
 * to the block's output type.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 向场景中的物体添加组件
    /// </summary>
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject", env = BlockAttribute.ExecuteEnvironment.Server_Only,
        PreviousConnection = null, nextStatement = null,
        BlockOrder = 250,
        ShowdowBlocksXML = "<value name=\"TypeFullName\"><shadow type =\"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]

    public class AddComponentAndGet<T> : InputValue<T>
    {
        [SerializeField]
        [BlockField("gameobj", 1)]
        public InputValue<GameObject> gameobj;

        [SerializeField]
        [BlockField("TypeFullName", 2)]
        public InputValue<string> TypeFullName;

        public AddComponentAndGet() : base() { }

        public override T RunInternal(GameObject o, UBlockBehaviour ubb)
        {

            if (gameobj == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            if (TypeFullName == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "逻辑文件名未放入块");
            }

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

            return StaticRun<T>(this, ubb, target, fileName);
        }


        public static T StaticRun<K>(UBlock _this, UBlockBehaviour ubb, GameObject target, string ComponentTypeFullName)
        {
            ScriptableTypeInfo ComponentType = TypeManager.GetInstance().FindTypeByFullName(ComponentTypeFullName);

            if (ComponentType == null)
            {
                throw new UBlockExecuteErrorException(ubb, _this, "无法加载Component类型 " + ComponentTypeFullName);
            }
            Component AddC = target.AddComponent(ComponentType.type);
            // The cast goes through object to the class parameter T, so a component that is not a
            // T throws InvalidCastException after it has already been added; for example, naming a
            // BoxCollider type in a block whose T is Rigidbody adds the collider and then fails at
            // this cast.
            return (T)(object)AddC;
        }
    }
}
