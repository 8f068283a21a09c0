/*
 * Entry block that returns true when the left mouse button is pressed or released over the object
 * it runs on, with "down" or "up" picked in its dropdown. Each RunInternal call checks for that
 * button edge in the current frame. If the edge occurred, LaunchRay casts a ray from the main
 * camera through the cursor, and the first collider's GameObject is compared with go.
 */
using System;
using System.Collections.Generic;
using Ublockly;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DORRITOR
{

    #region  事件类指令
    /// <summary>
    /// 鼠标点击物体
    /// </summary>
    [Block(
        ProjectConstants.BlockCFT.WaitForCall,
        InputInline = false,
        Category = "Operations/judge",
        PreviousConnection = null,
        nextStatement = "null",
        Entry = true
    )]
    [Serializable]
    public class CharacterByClicking : Command
    {
        /// <summary>
        /// Holds the dropdown key "down" or "up" offered by GetDropdownMenu; any other value never
        /// casts a ray, so the block never fires.
        /// </summary>
        [SerializeField]
        [BlockField("O", 1, Control = BlockFieldAttribute.InputFieldControl.OnlyDropdown)]
        public string o;

        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            var DropDown = new Dictionary<string, string>();
            DropDown.Add("down", "按下");
            DropDown.Add("up", "抬起");
            return DropDown;
        }

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            GameObject objCheck = null;
            // objCheck stays null unless the chosen button edge happened this frame, so a button
            // that is only held down never matches.
            switch(o)
            {
                case "down":
                    if(Input.GetMouseButtonDown(0))
                    {
                        objCheck = LaunchRay(Camera.main.ScreenPointToRay(Input.mousePosition));
                    }
                    break;
                case "up":
                    if(Input.GetMouseButtonUp(0))
                    {
                        objCheck = LaunchRay(Camera.main.ScreenPointToRay(Input.mousePosition));
                    }
                    break;
            }
            if(objCheck == go)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 从摄像机发出射线
        /// </summary>
        private GameObject LaunchRay(UnityEngine.Ray ray)
        {
            // Only the first collider along the ray counts: an object hidden behind another
            // collider is not reported, and an object without a collider can never be clicked.
            RaycastHit hit;
            if(Physics.Raycast(ray, out hit))
            {
                return hit.collider.gameObject;
            }
            else
            {
                return null;
            }
        }




    }
    #endregion






}
