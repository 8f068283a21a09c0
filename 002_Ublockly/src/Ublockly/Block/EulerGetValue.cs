/*
 * Reporter block that reads one Euler angle, in degrees, out of the quaternion produced by the
 * block plugged into its input, with x, y or z picked from a dropdown.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "Operations", BlockOrder = 60, nextStatement = null, PreviousConnection = null, env = BlockAttribute.ExecuteEnvironment.Game)]
    public class EulerGetValue : InputValue<float>
    {
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<Quaternion> euler;
        [SerializeField]
        [BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;
        /// <summary>
        /// Offers the same three choices whatever field or logic is passed, and each key is one of
        /// the strings the switch in RunInternal matches.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
            dic.Add("x", "x");
            dic.Add("y", "y");
            dic.Add("z", "z");
            return dic;
        }
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // A missing input block is reported as an error rather than replaced by a default
            // rotation.
            if (euler == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "欧拉角未放入块");
            }
            Quaternion vector3D = this.euler.Run(ubb);
            float result;
            // Unity's eulerAngles yields angles from 0 to 360, so a quarter turn written as -90
            // about y reads back as 270, and an unrecognised choice yields 0.
            switch (this.valuename)
            {
                case "x":
                    result = vector3D.eulerAngles.x;
                    break;
                case "y":
                    result = vector3D.eulerAngles.y;
                    break;
                case "z":
                    result = vector3D.eulerAngles.z;
                    break;
                default:
                    result = 0f;
                    break;
            }
            return result;
        }
    }
}
