/*
 * Block that, once the level has started, rescales the map object on the target GameObject. The
 * user picks a value from a ten-entry dropdown, and RunInternal turns that string into an integer
 * and passes it to ObjectMapController.ScaleChange. It completes in a single call and returns
 * false.
 */
using System.Collections.Generic;
using DORRITOR.Runtime;
using Ublockly;
using UnityEngine;

namespace DORRITOR
{
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.SingleFrame, BackGroundColor = 180, Category = "Actions", env = BlockAttribute.ExecuteEnvironment.game, ShowdowBlocksXML = "<value name=\"value\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]

    class AddScale : Command
    {
        /// <summary>
        /// Holds the selected dropdown key; GetDropdownMenu supplies the allowed keys "1" through
        /// "10".
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("O", BlockFieldAttribute.FieldType.FIELD_INPUT, Control = BlockFieldAttribute.InputFieldControl.SELECT)]
        public string o;
        static Dictionary<string, int> eq;
        /// <summary>
        /// Keys and labels are identical, so the stored field value is the visible number itself.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> goName = new Dictionary<string, string>();
            goName.Add("1", "1");
            goName.Add("2", "2");
            goName.Add("3", "3");
            goName.Add("4", "4");
            goName.Add("5", "5");
            goName.Add("6", "6");
            goName.Add("7", "7");
            goName.Add("8", "8");
            goName.Add("9", "9");
            goName.Add("10", "10");
            return goName;
        }

        public override bool RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            // The status is looked up under the string key "LevelManager", and nothing is changed
            // until the level is Started.
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");
            if (levelManager.Started)
            {
                // Any value outside "1".."10", null included, falls to default and leaves scale at
                // 0, which is still passed on; for example, "7" yields ScaleChange(7).
                int scale = 0;
                switch (o)
                {
                    case "1":
                        scale = 1;
                        break;
                    case "2":
                        scale = 2;
                        break;
                    case "3":
                        scale = 3;
                        break;
                    case "4":
                        scale = 4;
                        break;
                    case "5":
                        scale = 5;
                        break;
                    case "6":
                        scale = 6;
                        break;
                    case "7":
                        scale = 7;
                        break;
                    case "8":
                        scale = 8;
                        break;
                    case "9":
                        scale = 9;
                        break;
                    case "10":
                        scale = 10;
                        break;

                    default:
                        break;
                }

                go.GetComponent<ObjectMapController>().ScaleChange(scale);
            }


            return false;
        }
    }
}
