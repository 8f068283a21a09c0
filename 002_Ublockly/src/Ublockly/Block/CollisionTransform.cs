/*
 * Value block that returns the Transform of the object in a 3D Collision supplied by its
 * "collision" input. Compared with CollisionGameobject, it gives direct access to position and
 * rotation. The editor pre-fills an input with an OnCollisionEnterDequeueValue shadow block, which
 * dequeues one collision per evaluation. Null input or a null Collision throws.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all
        , Category = "Events/CollisionEvent", BlockOrder = 50
        , PreviousConnection = null, nextStatement = null
        , env = BlockAttribute.ExecuteEnvironment.Work
        , ShowdowBlocksXML = "<value name=\"transform\"><shadow type=\"Ublockly.Block.OnCollisionEnterDequeueValue\"></shadow></value>")]
    [System.Serializable]
    public class CollisionTransform : InputValue<Transform>
    {
        [SerializeField]
        [BlockFieldAttribute("collision", 1)]
        public InputValue<Collision> collision;
        public CollisionTransform() { }

        public override Transform RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (collision == null)
                throw new Exception("碰撞信息块未拖入");
            Collision c = collision.Run(ubb);
            if (c == null)
                throw new Exception("碰撞信息为空");
            return c.transform;
        }
    }
}
