/*
 * Value block that returns the tag string of a 2D collider produced by its "collider" input block.
 * The input is evaluated on every run, so a dequeuing input consumes one trigger per call.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(crossFrameType: BlockAttribute.CrossFrameType.all, Category = "Events/TriggerEvent", BlockOrder = 40
        , PreviousConnection = null, nextStatement = null
        , env = BlockAttribute.ExecuteEnvironment.Work)]
    [System.Serializable]
    public class Collider2DTag : InputValue<string>
    {
        [SerializeField]
        [BlockFieldAttribute("collider", 1)]
        public InputValue<Collider2D> collider;
        public Collider2DTag() { }

        public override string RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // An empty slot raises the warning-type block exception with ubb and this block as
            // context. A null collider from a filled slot raises a plain Exception instead.
            if (collider == null)
                throw new UBlockExecuteWarningException(ubb, this, "未填入查找的碰撞信息");
            Collider2D c = collider.Run(ubb);
            if (c == null)
                throw new Exception("触发信息为空");
            return c.tag;
        }
    }
}
