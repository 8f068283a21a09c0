/*
 * Command block that sets the running object's rotation outright to a given angle about z, 90
 * degrees by default in its shadow XML.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/2DGameObjectRotate", BlockOrder = 4, env = BlockAttribute.ExecuteEnvironment.Game, ShowdowBlocksXML =
    "<value name=\"value\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">90</field></shadow></value>")]
    public class TurnToEluer2D : Command
    {
        [SerializeField]
        [BlockField("value", 1)]
        public InputValue<float> value;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            float number = (value == null) ? 0 : value.Run(ubb);
            Vector3 eulerAngles = new Vector3(0, 0, number);
            // Unlike the turn blocks this replaces the rotation and clears any x and y tilt, so
            // running it twice with 90 still leaves 90.
            o.transform.rotation = Quaternion.Euler(eulerAngles);
            return false;
        }
    }

}
