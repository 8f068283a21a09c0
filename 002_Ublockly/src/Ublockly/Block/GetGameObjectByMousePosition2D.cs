/*
 * Value block that finds the 2D collider under the mouse and returns its GameObject, or null. The
 * main camera turns the cursor into a world point, and a raycast with zero direction and length 1
 * is made there against one named layer. That acts as a point test.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame, Category = "VirtualInput/Mouse", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = null, nextStatement = null, 
        ShowdowBlocksXML = "<value name=\"layerName\"><shadow  type = \"Ublockly.Block.InputString\"><field name = \"VALUE\">Default</field></shadow></value>")]
    public class GetGameObjectByMousePosition2D : InputValue<GameObject>
    {
        [SerializeField, BlockField(order: 1, name: "layerName")]
        public InputValue<string> layerName;

        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            RaycastHit2D hit;
            //鼠标位置转世界坐标
            Vector2 pos2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            string layerMask = layerName == null ? string.Empty : layerName.Run(ubb);
            // The layer name's shadow default is "Default". Its index is shifted into a single-bit
            // mask, so layer 8 becomes 1 << 8 = 256 and only colliders on that layer can be hit.
            LayerMask layer = 1 << LayerMask.NameToLayer(layerMask);
            hit = Physics2D.Raycast(pos2, Vector2.zero, 1, layer.value);

            if (hit.collider == null)
            {
                return null;
            }
            return hit.transform.gameObject;
        }
    }
}
