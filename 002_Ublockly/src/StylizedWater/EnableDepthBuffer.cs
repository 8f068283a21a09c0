/*
 * Makes the attached camera render a depth texture: each time the component is enabled, also in
 * edit mode, it caches the Camera once and ORs in the Depth flag, keeping any modes already set.
 */
using UnityEngine;

namespace StylizedWater
{
    [RequireComponent(typeof(Camera))]
    [ExecuteInEditMode]
    public class EnableDepthBuffer : MonoBehaviour
    {

        private Camera cam;

        void OnEnable()
        {
            Set();
        }

        void Set()
        {
            if (!cam)
            {
                cam = GetComponent<Camera>();
            }

            cam.depthTextureMode |= DepthTextureMode.Depth;
        }

    }
}
