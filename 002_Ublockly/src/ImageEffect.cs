/*
 * Post-processes a camera's frames: OnRenderImage blits each frame through a material built lazily
 * from curShader, and Start disables the component when image effects or the shader are
 * unsupported.
 */
using UnityEngine;

public class ImageEffect : MonoBehaviour{
    private Material curMaterial;
    public Shader curShader;
    private Material material
    {
        get
        {
            if(curMaterial == null)
            {
                curMaterial = new Material(curShader);
                // HideAndDontSave keeps the material out of the hierarchy and unsaved, so
                // OnDisable destroys it by hand; the getter rebuilds it if the component is
                // re-enabled.
                curMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return curMaterial;
        }
    }

    void Start()
    {
        if(!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
        if(!curShader || !curShader.isSupported)
        {
            enabled = false;
        }
    }

    void Update()
    {

    }

    void OnRenderImage(RenderTexture source, RenderTexture dest)
    {
        if(material != null)
        {
            Graphics.Blit(source, dest, material);
        }
        else
        {
            Graphics.Blit(source, dest);
        }
    }

    void OnDisable()
    {
        if(curMaterial)
        {
            DestroyImmediate(curMaterial);
        }
    }
}
