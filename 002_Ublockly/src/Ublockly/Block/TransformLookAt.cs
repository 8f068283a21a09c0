/*
 * Command block that turns the object running it so its forward axis points at a world position
 * from the "position" input. The shadow XML fills that input with a Vector3 of zeros, so the
 * target starts at the world origin.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(Ublockly.BlockAttribute.CrossFrameType.Cross, BlockOrder = 3, Category = "GameObject/GameObjectRotate", env = BlockAttribute.ExecuteEnvironment.Main, ShowdowBlocksXML = "<value name=\"position\"><shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\"></shadow>" +
               "<shadow type=\"" + Ublockly.ToolboxItems.Vector3 + "\" >" +
               "<value name=\"X\">" +
               "<shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\">" +
               "<field name=\"VALUE\">0</field>" +
               "</shadow>" +
               "</value>" +
               "<value name=\"Y\">" +
               "<shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\">"
               + "<field name=\"VALUE\">0</field>" +
               "</shadow>" +
               "</value>" +
               "<value name=\"Z\">" +
               "<shadow type=\"" + Ublockly.ToolboxItems.Math.Number + "\">" +
               "<field name=\"VALUE\">0</field>" +
               "</shadow>" +
               "</value>" +
               "</shadow>" +
               "</value>")]
    public class TransformLookAt : Command
    {
        /// <summary>
        /// 让物体面向一个点
        /// </summary>
        [SerializeField, BlockField("position", 1)]
        public InputValue<Vector3> position;//目标的位置
        public override bool RunInternal(GameObject o,UBlockBehaviour ubb)
        {
            // An empty slot skips the turn entirely instead of aiming at the origin.
            if(position==null)
            {
                return false;

            }
            Vector3 _position= position.Run(ubb);
            // LookAt uses world up as its up hint. An object at (0, 0, -5) aimed at the origin
            // ends with forward along +Z and no roll.
            o.transform.LookAt(_position);
            return false;
        }

    }
}
