/*
 * Value block that returns the world position of the object produced by its gameobj slot. An empty
 * slot or a null evaluated object raises a warning exception rather than returning a default
 * position.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject/3DGameObjectAttr", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 30,
        ShowdowBlocksXML = "<value name=\"gameobj\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>")]
    public class GetGameObjectPosition : InputValue<Vector3>
    {
        [SerializeField]
        [BlockField("gameobj", 1)]
        public InputValue<GameObject> gameObject;


        public GetGameObjectPosition() : base()
        {

        }

        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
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

            // position is in world space: a child at local (1, 0, 0) under an unrotated, unscaled
            // parent at (5, 0, 0) returns (6, 0, 0).
            return Target.transform.position;

        }
    }


}
