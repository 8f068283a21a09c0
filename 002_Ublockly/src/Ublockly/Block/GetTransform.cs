/*
 * Value block that returns the Transform of the object produced by its gameobject slot, so blocks
 * that take a Transform input can work on any object, not only the running one. An empty slot or a
 * null evaluated object raises an error exception.
 */
using System;
using UnityEngine;


namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject/3DGameObjectAttr", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 20,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class GetTransform : InputValue<Transform>
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;


        public GetTransform() : base() { }

        public override Transform RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }

            GameObject Target = gameObject.Run(ubb);
            if (Target == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }

            // This is the object's live Transform, so blocks that read it later see the object's
            // values at the time they read them.
            return Target.transform;
        }

    }

}
