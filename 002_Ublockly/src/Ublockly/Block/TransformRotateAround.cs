/*
 * Command block that rotates the object running it about an axis through a point. The "EULER"
 * input is passed as the pivot point in world space, "axis" as the axis direction and "angle" as
 * degrees. The shadow XML fills both vectors with zeros and the angle with 1. Empty inputs fall
 * back to zero vectors and zero degrees.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 5, Category = "GameObject/GameObjectRotate", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"EULER\"><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\"></shadow><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\" >" +
               "<value name=\"X\">" +
               "<shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\">" +
               "<field name=\"VALUE\">0</field>" +
               "</shadow>" +
               "</value>" +
               "<value name=\"Y\">" +
               "<shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\" >" +
               "<field name=\"VALUE\">0</field>" +
               "</shadow>" +
               "</value>" +
               "<value name=\"Z\">" +
               "<shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\" >" +
               "<field name=\"VALUE\">0</field>" +
               "</shadow>" +
               "</value>" +
               "</shadow>" +
               "</value>" +
               "<value name=\"axis\"><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\"></shadow>"
               + "<shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\">" +
               "<value name=\"X\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value>" +
               "<value name=\"Y\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\" ><field name=\"VALUE\">0</field></shadow></value>" +
               "<value name=\"Z\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\" ><field name=\"VALUE\">0</field></shadow></value>" +
               "</shadow></value>" +
               "<value name=\"angle\"><shadow  type = \"" + Ublockly.ToolboxItems.Math.Number + "\"><field name = \"VALUE\">1</field></shadow></value>")]
    public class TransformRotateAround : Command
    {
        //绕着某一点某一个轴旋转多少度 
        [BlockField("EULER", 1), SerializeField]
        public InputValue<Vector3> euler;
        [BlockField("axis", 2), SerializeField]
        public InputValue<Vector3> axis;
        [BlockField("angle", 3), SerializeField]
        public InputValue<float> angle;
        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            Vector3 _euler = euler == null ? Vector3.zero : euler.Run(ubb);
            Vector3 _axis = axis == null ? Vector3.zero : axis.Run(ubb);
            float _angle = angle == null ? 0 : angle.Run(ubb);
            // RotateAround changes both position and rotation. An object at (1, 0, 0) turned 90
            // degrees about (0, 1, 0) through the origin moves to (0, 0, -1) and also turns 90
            // degrees about Y. The angle is added on every run, so repeated runs keep turning it.
            o.transform.RotateAround(_euler, _axis, _angle);
            return false;
        }

    }
}
