/*
 * Command block that nudges a chosen GameObject by one frame's worth of movement, scaled by a
 * speed. The direction is the forward axis turned by a quaternion. Inputs are evaluated in order:
 * rotation, speed, then object. An empty rotation means plain forward and an empty speed means no
 * movement, while an empty or null object throws UBlockExecuteErrorException.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 朝向Rotation旋转
    /// </summary>
    [Serializable]
    [Block(new[] { BlockAttribute.CrossFrameType.LuaScript }, BlockOrder = 60, Category = "GameObject/GameObjectMove", env = BlockAttribute.ExecuteEnvironment.Common,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>"
            + "<value name=\"speed\"><shadow type = \"Ublockly.Block.InputNumber\" >"
            + "<field name = \"VALUE\">1</field></shadow></value>")]
    public class MoveTowardsByRotation : Command 
    {
        /// <summary>
        /// 对象的名称
        /// </summary>
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject = null;
        /// <summary>
        /// 旋转信息（四元数）
        /// </summary>
        [SerializeField]
        [BlockField("quaternion", 2)]
        public InputValue<Quaternion> quaternion = null;
        /// <summary>
        /// 行动的速度
        /// </summary>
        [SerializeField]
        [BlockField("speed", 3)]
        public InputValue<float> speed = null;

        public MoveTowardsByRotation() { }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            Quaternion curQ = (quaternion == null) ? Quaternion.identity : quaternion.Run(ubb);
            float curSpeed = (speed == null) ? 0f : speed.Run(ubb);
            if (gameObject == null)
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            GameObject obj = gameObject.Run(ubb);
            if (obj == null)
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            // Rotating Vector3.forward turns the quaternion into a unit direction; e.g. a 90
            // degree turn about Y gives (1,0,0).
            Vector3 direction = curQ * Vector3.forward;
            // Translate defaults to the object's own space, so the direction is further turned by
            // obj's current rotation. With speed 2 and deltaTime 0.02, the direction (1,0,0) gives
            // a step of 0.04 units along the object's local X.
            obj.transform.Translate(direction * curSpeed * Time.deltaTime);
            return false;
        }
    }
}
