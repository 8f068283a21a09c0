/*
 * A command that moves a chosen object's Rigidbody2D by the Position input scaled by
 * Time.fixedDeltaTime, so the input acts as a velocity per second. For example, (2,0) with a fixed
 * step of 0.02 moves the body 0.04 units along x per call.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Physics/RigidBody2D", BlockOrder = 3)]
    public class Rigid2DMovePosition : Command
    {        
        [SerializeField,
        BlockField("gameObject", 1)]
        public InputValue<GameObject> gameObject;
        
        [SerializeField,
        BlockField("POSITION", 2)]
        public InputValue<Vector2> Position;
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Position is run before the object slot is checked. A missing input gives zero, which
            // leaves the body where it is.
            var target = Position == null ? Vector2.zero : Position.Run(ubb);
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            var go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            var r = go.GetComponent<Rigidbody2D>();
            r.MovePosition(r.position + target * Time.fixedDeltaTime);
            return false;
        }
    }
}
