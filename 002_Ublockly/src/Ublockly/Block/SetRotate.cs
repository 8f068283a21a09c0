/*
 * Command block that sets the rotation of the object running it, not of an input object, from
 * Euler angles in degrees. The "LOCAL" boolean chooses between a rotation relative to the parent
 * and a world rotation, and it is true when empty. The angles are zero when their input is empty.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 4,Category = "GameObject/GameObjectRotate", BackGroundColor = 0, env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"LOCAL\"><shadow type=\"" + ToolboxItems.CoordinateSystem.Local + "\"></shadow></value>"
                                                                                                                         + "<value name=\"EULER\"><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\"></shadow><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\"><value name=\"X\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class SetRotate : Command
    {
        [SerializeField,BlockField("LOCAL", 1)]
        public InputValue<bool> local;
        [SerializeField, BlockField("EULER", 2)]
        public InputValue<Vector3> euler;
        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            Vector3 _euler=euler==null? Vector3.zero:euler.Run(ubb);
            bool _local= local == null ? true : local.Run(ubb);
            // A local rotation combines with the parent's. For a child of a parent turned 90
            // degrees about Y, Euler (0, 0, 0) makes it face the same way as the parent, while the
            // world branch sets the absolute rotation regardless of the parent.
            if (_local == true)
            {
                o.transform.localRotation = Quaternion.Euler(_euler);
            }
            else
            {
                o.transform.rotation = Quaternion.Euler(_euler);
            }
             return false;
        }

    }
}
