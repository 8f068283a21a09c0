/*
 * Value block that casts a ray from the main camera through the mouse cursor, up to 100 units, and
 * returns the world point of the first hit on the chosen layer. It returns Vector3.zero when
 * nothing is hit.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Ublockly;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame, Category = "VirtualInput/Mouse", env = BlockAttribute.ExecuteEnvironment.Action , PreviousConnection = null, nextStatement = null, 
        ShowdowBlocksXML = "<value name=\"Mask\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class MousePositionToWouldMask : InputValue<Vector3>
    {
        [SerializeField, BlockField(order: 1, name: "Mask")]
        public InputValue<string> layerName;

        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            string layerMask = layerName == null ? string.Empty : layerName.Run(ubb);
            int layerIndex = LayerMask.NameToLayer(layerMask);
            // NameToLayer returns -1 for an unknown or empty name, and then all default raycast
            // layers are used. The empty shadow default therefore means no layer filter. A known
            // name such as layer 8 gives the single-bit mask 256.
            LayerMask layer = layerIndex < 0 ? Physics.DefaultRaycastLayers : 1 << layerIndex;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            //物体离相机距离大于该值将忽视
            float maxDis = 100f;
            if (Physics.Raycast(ray, out var hit, maxDis, layer))
            {
                Physics.Raycast(ray, out hit, maxDis, layer);
                return hit.point;
            }
            else
            {
                return Vector3.zero;
            }

        }
    }
}
