/*
 * Value block that converts the mouse screen position into local coordinates of a canvas's
 * RectTransform. It projects through the worldCamera of that object's Canvas, the form used for
 * Screen Space - Camera and World Space canvases. An unwired canvas input or a null canvas object
 * throws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Ublockly.Block
{
    [Serializable, Block(crossFrameType: BlockAttribute.CrossFrameType.MultiFrame, Category = "VirtualInput/Mouse", env = BlockAttribute.ExecuteEnvironment.Action, PreviousConnection = null, nextStatement = null, 
        ShowdowBlocksXML = "<value name=\"worldPosition\"><shadow type = \"Ublockly.Block.InputVector3\"></shadow></value>")]
    public class MousePositionInUI : InputValue<Vector2>
    {
        [SerializeField, BlockField(order: 1, name: "canvas")]
        public InputValue<GameObject> canvasObj;

        public override Vector2 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
           
            if (canvasObj == null)
            {
                throw new Exception("画板未放入块");
            }
            Vector2 localPoint;
            var canvas = canvasObj.Run(ubb);
            if (canvas == null)
            {
                throw new Exception("找不到画板");
            }
            // The object needs both a RectTransform and a Canvas component. The returned point is
            // relative to the rectangle's pivot, so a cursor over the pivot gives (0, 0).
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.GetComponent<Canvas>().worldCamera, out localPoint))
            {
                return localPoint;
            }
            return localPoint;

        }
    }
}
