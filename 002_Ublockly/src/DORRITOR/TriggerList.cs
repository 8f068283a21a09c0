/*
 * Value block that lets the user pick a trigger name from a dropdown and returns the chosen string
 * when run.
 */
using UnityEngine;
using Ublockly;
using System;

namespace DORRITOR
{
    [Serializable]
    [Block(PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.CLIENT, CrossFrame = BlockAttribute.CrossFrameType.LAYOUT, BackGroundColor = 90)]
    public class TriggerList : InputValue<string>
    {
        /// <summary>
        /// The custom options make the editor draw a dropdown named value whose choices come from
        /// the page's SceneInfo.triListThrough.
        /// </summary>
        [SerializeField]
        [BlockField("value", Control = BlockFieldAttribute.InputFieldControl.DYNAMIC_FIELD, CustomFieldOptions = "{type:'field_dropdown',name:'value',options:SceneInfo.triListThrough}")]
        public string o;
        public override string RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            return this.o;
        }
    }
}
