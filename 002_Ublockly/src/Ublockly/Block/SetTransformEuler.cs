/*
 * Command block that sets the world rotation of the object running it from a Vector3 of Euler
 * angles in degrees.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 1,Category = "GameObject/GameObjectRotate", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"euler\"><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\"></shadow><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\"><value name=\"X\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class SetTransformEuler : Command
    {
        [SerializeField, BlockField("euler", 1)]
        public InputValue<Vector3> euler;
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // With no euler input the block returns early and leaves the rotation as it was. The
            // rotation block with a local flag instead falls back to zero angles.
            if(euler==null)
            {
                return false;
            }
            Vector3 _euler = euler.Run(ubb);
            // This is a world rotation that ignores the parent. For example, (0, 90, 0) turns the
            // forward axis to world +X.
            o.transform.rotation = Quaternion.Euler(_euler);
            return false;
        }

    }
}
