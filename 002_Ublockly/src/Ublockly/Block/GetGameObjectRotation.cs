/*
 * Value block that returns the world rotation of the object produced by its gameobj slot, as a
 * quaternion. An empty slot or a null evaluated object raises a warning exception rather than
 * returning a default rotation.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject/3DGameObjectAttr", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 40,
        ShowdowBlocksXML = "<value name=\"gameobj\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>")]
    public class GetGameObjectRotation : InputValue<Quaternion>
    {
        [SerializeField]
        [BlockField("gameobj", 1)]
        public InputValue<GameObject> gameObject;


        public GetGameObjectRotation() : base() { }

        public override Quaternion RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }


            GameObject Target = gameObject.Run(ubb);
            if (Target == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到要修改的游戏对象");
            }

            // rotation is the world rotation, which includes every parent's rotation: a child
            // turned 30 degrees about Y under a parent turned 60 degrees about Y returns 90
            // degrees about Y.
            return Target.transform.rotation;
        }

    }

}
