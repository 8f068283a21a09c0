/*
 * Event block that enables the renderers of the object and its children while the level is
 * started, leaving those on objects tagged Finish untouched.
 */
using UnityEngine;
using Ublockly;
using UnityEngine.UI;
using System;
using DORRITOR.Runtime;

namespace DORRITOR
{
    [Serializable]
    [Block(Category = "Events", PreviousConnection = "null", nextStatement = "null", InputInline = false, BackGroundColor = 180, env = BlockAttribute.ExecuteEnvironment.CLIENT)]
    public class ShowObject : Command
    {
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            LevelManager levelManager = ubb.GetStatus<LevelManager>("LevelManager");

            if (!levelManager.Started)
            {
                return false;
            }

            Renderer[] renderArray = go.GetComponentsInChildren<Renderer>();
            //显示设置为隐藏
            for (int i = 0; i < renderArray.Length; i++)
            {
                if (renderArray[i].gameObject.tag == "Finish")
                {
                    continue;
                }
                renderArray[i].enabled = true;
            }
            // Both paths return false, so the block never holds its sequence for another frame.
            return false;
        }
    }


}
