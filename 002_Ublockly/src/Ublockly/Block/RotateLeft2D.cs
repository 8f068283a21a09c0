/*
 * Command block that turns the running object by the input's number of degrees around its z axis.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/2DGameObjectRotate", BlockOrder = 4, env = BlockAttribute.ExecuteEnvironment.Game, ShowdowBlocksXML =
        "<value name=\"value\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    public class RotateLeft2D : Command
    {
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<float> value;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            float number = (value == null) ? 0 : value.Run(ubb);

            Vector3 eulerAngles = new Vector3(0, 0,number);
            // Transform.Rotate adds to the current rotation in local space, once per run and not
            // scaled by deltaTime, so a value of 1 run ten times turns 10 degrees.
            o.transform.Rotate(eulerAngles);
            return false;
        }
    }
}
