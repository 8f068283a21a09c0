/*
 * Value block that returns the tag of the object produced by its gameobject slot. An empty slot or
 * a null evaluated object raises an error exception instead of returning a value.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject/3DGameObjectAttr", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 130,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class GetGameObjectTag : InputValue<string>
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        public GetGameObjectTag() : base() { }

        public override string RunInternal(GameObject o, UBlockBehaviour ubb)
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

            // The tag is read on each run; an object that was never tagged returns Unity's
            // "Untagged" tag, not null or an empty string.
            return Target.tag;
        }

    }
}
