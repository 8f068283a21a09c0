/*
 * Value block that casts a ray from the main camera through the mouse cursor, up to 1000 units. It
 * returns the GameObject of the first collider on the named layer, or null when none is hit.
 * Colliders on other layers are ignored, so the ray passes through them.
 */
using System;
using UnityEngine;
using Ublockly;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame, Category = "VirtualInput/Mouse", env = BlockAttribute.ExecuteEnvironment.Action , 
        PreviousConnection = null, nextStatement = null, 
        ShowdowBlocksXML = "<value name=\"layerName\"><shadow  type = \"Ublockly.Block.InputString\" ><field name = \"VALUE\">Default</field></shadow></value>")]
    public class GetGameObjectByMousePositionByLayer : InputValue<GameObject>
    {
        [SerializeField, BlockField(order: 1, name: "layerName")]
        public InputValue<string> layerName;

        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            string layerMask = layerName == null ? string.Empty : layerName.Run(ubb);
            // The layer index becomes a single-bit mask, so layer 8 gives 256; the name's shadow
            // default is "Default".
            LayerMask layer = 1 << LayerMask.NameToLayer(layerMask);
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            float maxDis = 1000f;
            if (Physics.Raycast(ray, out var hit,maxDis, layer))
            {
                return hit.transform.gameObject;
            }
            return null; ;
        }
    }
}
