/*
 * Command block that turns the object running it gradually toward a world position instead of
 * snapping to it. Each run interpolates from the current rotation toward the look rotation by
 * speed times the frame time. The target is therefore reached only over repeated runs.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 3,Category = "GameObject/GameObjectRotate", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"speed\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name = \"VALUE\"> 1 </field></shadow></value>"
                                                                                                                              + "<value name=\"position\"><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\"></shadow><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\"><value name=\"X\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class TurnToTarget : Command
    {
        [SerializeField, BlockField("position", 1)]
        public InputValue<Vector3> position;
        [SerializeField, BlockField("speed", 2)]//这个参数用于应对帧数不同引起的旋转不流畅问题。
        public InputValue<float> speed;
        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            // With no position there is no turn at all. An empty speed input uses 1.
            if (position == null)
            {
                return false;
            }
            Vector3 _postion = position.Run(ubb);
            float _speed = speed == null ? 1 : speed.Run(ubb);

            Transform _tr = o.transform;
            Quaternion _tar = Quaternion.LookRotation((_postion - _tr.position) .normalized);//计算出需要的方向
            // Slerp clamps its fraction to the range 0 to 1. With speed 1 and a frame time of 0.02
            // s, each run covers 2% of the remaining angle. When speed times frame time reaches 1
            // or more, the object snaps straight to the target.
            _tr.rotation = Quaternion.Slerp(o.transform.rotation, _tar, _speed * Time.deltaTime);//利用插值计算出需要调整的四元数，进行旋转。
            return false;
        }

    }
}
