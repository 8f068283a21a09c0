/*
 * Sets a bool parameter on the Animator of an object chosen by the gameobject slot, taking the
 * parameter name and value from two more slots. The checks run in this order: object slot,
 * evaluated object, Animator component, name slot, evaluated name. The first two raise error
 * exceptions and the rest raise warning exceptions.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject/Animation", env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 5, 
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)" +
        "<value name=\"name\"><shadow  type = \"Ublockly.Block.InputString\" ><field name = \"VALUE\"></field></shadow></value>" +
        "<value name=\"value\"><shadow  type = \"Ublockly.Block.InputBoolean\" ></shadow></value>")]
    public class AnimatorSetBool : Command
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;

        [BlockField("name", 2)]
        public InputValue<string> name;

        [SerializeField]
        [BlockField("value", 3)]
        public InputValue<bool> value;


        public AnimatorSetBool() : base() { }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameobject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");
            }
            Animator animator = go.GetComponent<Animator>();
            if (animator == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "动作状态机为空");
            }
            // The name slot is checked only after the Animator lookup, so an object without an
            // Animator is reported even when the name slot is also empty.
            if (name == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "动作状态机动作名凹槽为空");
            }
            string nameRun = name.Run(ubb);
            if (nameRun == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "动作状态机动作名为空");
            }

            // An empty value slot counts as false rather than an error, so leaving it out sets the
            // parameter to false.
            bool valueRun = value == null ? false : value.Run(ubb);

            animator.SetBool(nameRun, valueRun);

            return false;
        }
    }

}
