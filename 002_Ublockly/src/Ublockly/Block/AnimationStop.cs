/*
 * Stops the legacy Animation component on an object supplied by the gameobject slot. An empty
 * slot, a null evaluated object or a missing Animation component each raises an error exception,
 * so nothing is stopped unless all three are present.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject/Animation", env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 20, 
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"></shadow></value><value name=\"name\"><shadow  type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class AnimationStop : Command
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        public AnimationStop() : base() { }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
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

            Animation animation = Target.GetComponent<Animation>();
            if (animation == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象上没有Animation组件");
            }
            // Stop with no argument stops every animation played through this Animation component;
            // an Animator on the same object is a separate component and is not touched.
            animation.Stop();

            return false;
        }
    }

}
