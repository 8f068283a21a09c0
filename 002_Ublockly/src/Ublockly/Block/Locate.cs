/*
 * Command block that offsets the GameObject passed to RunInternal by a Vector3, either in its
 * parent's coordinate space or in world space. It has no object input of its own, and it adds to
 * the current position instead of replacing it.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(new[] { BlockAttribute.CrossFrameType.LuaScript }, BlockOrder = 3, Category = "GameObject/GameObjectMove", env = BlockAttribute.ExecuteEnvironment.Common, ShowdowBlocksXML = "<value name=\"LOCAL\"><shadow type=\"Ublockly.Block.InputCoordinateSystem\"></shadow></value>"                   + "<value name=\"LOCATION\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>"                    + "<shadow type=\"Ublockly.Block.InputVector3\">"                       + "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>"                       + "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>"                        + "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class Locate : Command
    {
        [SerializeField]
        [BlockField("LOCAL", 1)]
        public InputValue<bool> local = null;

        [SerializeField]
        [BlockField("LOCATION", 2)]
        public InputValue<Vector3> location = null;

        public Locate()
        {
        }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Empty slots default to a zero offset, which leaves the object where it is, and to
            // local space.
            Vector3 curLocation = (location == null) ? Vector3.zero : location.Run(ubb);
            Boolean curLocal = (local == null) ? true : local.Run(ubb);
            // Local mode adds to localPosition, which is measured in the parent's space; e.g.
            // under a parent scaled by 2, an offset of (1,0,0) moves the object 2 world units.
            if (curLocal)
            {
                o.transform.localPosition += curLocation;
            }
            else
            {
                // World mode adds the offset directly in world units, ignoring any parent rotation
                // or scale.
                o.transform.position += curLocation;
            }

            return false;
        }
    }
}
