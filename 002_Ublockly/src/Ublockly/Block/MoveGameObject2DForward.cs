/*
 * Command block that moves the running object one frame's worth along the direction its z rotation
 * faces in the 2D plane, forward or backward by dropdown, at a speed taken from its input.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Global, Category = "GameObject/2DGameObjectMove", BlockOrder = 30, env = BlockAttribute.ExecuteEnvironment.Game,
        ShowdowBlocksXML = "<value name=\"speed\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    public class MoveGameObject2DForward : Command
    {
        [SerializeField]
        [BlockField("speed", 1)]
        public InputValue<float> speed;

        [SerializeField]
        [BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;

        public override System.Collections.Generic.Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
            dic.Add("forward", "前");
            dic.Add("back", "后");
            return dic;
        }
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // A missing speed input means no movement rather than an error.
            float spe = (speed == null) ? 0 : speed.Run(ubb);
            // The z angle is in degrees, so it is turned into radians for Cos and Sin; an angle of
            // 0 points along +x.
            float value = o.transform.eulerAngles.z * Mathf.Deg2Rad;
            switch (valuename)
            {
                case "forward":
                    // The step is speed times Time.deltaTime along (cos, sin): at 90 degrees,
                    // speed 2 and a 0.02 second frame, y grows by 0.04. Building a Vector2 sets z
                    // to 0.
                    o.transform.position = new Vector2(o.transform.position.x + Mathf.Cos(value) * Time.deltaTime * spe,
                    o.transform.position.y + Mathf.Sin(value) * Time.deltaTime * spe);
                    break;
                case "back":
                    o.transform.position = new Vector2(o.transform.position.x - Mathf.Cos(value) * Time.deltaTime * spe,
                    o.transform.position.y - Mathf.Sin(value) * Time.deltaTime * spe);
                    break;
                default: break;
            }
            return false;
        }
    }
}
