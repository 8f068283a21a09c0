/*
 * Supplies a camera: the one tagged MainCamera, or else Camera.current, the camera rendering at
 * that moment, which can be null.
 */
using System;
using UnityEngine;
namespace Ublockly.Block
{
    [Serializable]
    [Block(BlockAttribute.CrossFrameType.Visual,
    PreviousConnection = null,
    nextStatement = null,
    Category = "Camera")]
    public class InputMainCamera : InputValue<Camera>
    {
        public override Camera RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            Camera camera = Camera.main != null ? Camera.main : Camera.current;
            return camera;
        }
    }
}
