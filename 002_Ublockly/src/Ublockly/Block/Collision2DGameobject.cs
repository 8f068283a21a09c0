/*
 * Value block that reads a Collision2D from its "collision" input block and returns that contact's
 * gameObject. In Unity this is the other object involved in the collision. It is normally fed by
 * OnCollisionEnter2DDequeueValue, whose null result when no collision is available ends up in the
 * exception on the second check.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all
        , Category = "Events/CollisionEvent", BlockOrder = 40
        , PreviousConnection = null, nextStatement = null
        , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class Collision2DGameobject : InputValue<GameObject>
    {
        [SerializeField]
        [BlockFieldAttribute("collision", 1)]
        public InputValue<Collision2D> collision;
        public Collision2DGameobject() { }

        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (collision == null)
                throw new Exception("碰撞信息块未拖入");
            Collision2D c = collision.Run(ubb);
            if (c == null)
                throw new Exception("碰撞信息为空");
            return c.gameObject;
        }
    }
}
