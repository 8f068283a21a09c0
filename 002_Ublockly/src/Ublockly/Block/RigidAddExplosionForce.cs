/*
 * A command that calls Rigidbody.AddExplosionForce on the body from the RIGIDBODY input. POWER is
 * the force, POS the explosion centre and RADIUS its reach.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Physics/RigidBody", BlockOrder = 9)]
    public class RigidAddExplosionForce : Command
    {
        [SerializeField,
        BlockField("RIGIDBODY", 1)]
        public InputValue<Rigidbody> Rigid;
        
        [SerializeField,
        BlockField("POWER", 2)]
        public InputValue<float> Power;
        
        [SerializeField,
        BlockField("POS", 3)]
        public InputValue<Vector3> Pos;
        
        [SerializeField,
        BlockField("RADIUS", 4)]
        public InputValue<float> Radius;
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (Rigid == null)
            {
                throw new Exception("刚体为空");
            }
            // A missing POS places the explosion at the world origin. POS is run first, and the
            // rigidbody, power and radius inputs follow from left to right in the call below.
            var pos = Pos == null ? new Vector3(0, 0, 0) : Pos.Run(ubb);
            Rigid.Run(ubb).AddExplosionForce(Power.Run(ubb), pos, Radius.Run(ubb));
            return false;
        }
    }
}
