/*
 * Value block that turns a 2D collider into the GameObject that owns it. It runs the block plugged
 * into its "collider" input, such as the 2D trigger dequeue block, and returns that collider's
 * gameObject. A missing input block or a null collider stops the run with an exception.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Events/TriggerEvent", BlockOrder = 40
        , PreviousConnection = null, nextStatement = null
    , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class Collider2DGameobject : InputValue<GameObject>
    {
        [SerializeField]
        [BlockFieldAttribute("collider", 1)]
        public InputValue<Collider2D> collider;
        public Collider2DGameobject() { }

        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // An empty input slot is reported before anything runs. The message is a Chinese
            // display text for the editor user.
            if (collider == null)
                throw new Exception("触发信息块未拖入");
            Collider2D c = collider.Run(ubb);
            // A trigger dequeue block can return null, for example when nothing was queued, so
            // this null check is needed before .gameObject is read.
            if (c == null)
                throw new Exception("触发信息为空");
            return c.gameObject;
        }
    }
}
