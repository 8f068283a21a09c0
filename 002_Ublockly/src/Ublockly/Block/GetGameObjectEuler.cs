/*
 * Reporter block that returns a game object's whole world rotation as three Euler angles in
 * degrees, each between 0 and 360.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/3DGameObjectAttr", BlockOrder = 55, nextStatement = null, PreviousConnection = null, 
        env = BlockAttribute.ExecuteEnvironment.Game ,ShowdowBlocksXML = "<value name=\"gameobj\"><shadow type = \"Ublockly.Block.SelfGameObject\"><field name = \"VALUE\"></field></shadow></value>")]
    public class GetGameObjectEuler : InputValue<Vector3>
    {
        [SerializeField]
        [BlockField("gameobj", 1)]
        public InputValue<GameObject> gameObject;

        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Unlike the sibling getters, both failure checks here throw the warning exception
            // type rather than the error type.
            if (gameObject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = this.gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到要修改的游戏对象");
            }
            // World rotation is used, so an unrotated child under a parent turned 45 degrees about
            // z gives (0, 0, 45).
            return go.transform.rotation.eulerAngles;
        }
    }
}
