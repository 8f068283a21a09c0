/*
 * Command block that steps the running object toward a 2D world point at a speed in units per
 * second, one frame's worth per run.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/2DGameObjectMove", BlockOrder = 10, env = BlockAttribute.ExecuteEnvironment.Game,
    ShowdowBlocksXML = "<value name=\"position\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow>" +
    "<shadow type=\"Ublockly.Block.InputVector2\">" +
    "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
    "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>" +
    "<value name=\"speed\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    public class Vector2MoveTowards : Command
    {
        [SerializeField]
        [BlockField("position", 1)]
        public InputValue<Vector2> position;
        [SerializeField]
        [BlockField("speed", 2)]
        public InputValue<float> speed;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Missing inputs fall back to the origin and a speed of 0, which leaves the object in
            // place.
            Vector2 v2 = (position == null) ? Vector2.zero : position.Run(ubb);
            float spe = (speed == null) ? 0 : speed.Run(ubb);
            // With a positive speed the step is capped at speed times deltaTime and stops at the
            // target: from (0, 0) toward (3, 4) with speed 10 and a 0.1 second frame the object
            // lands at (0.6, 0.8), and z is reset to 0.
            o.transform.position = Vector2.MoveTowards(o.transform.position, v2, spe * Time.deltaTime);
            return false;
        }
    }

}
