/*
 * Cycles the renderer's shared material through the array, one step every changeInterval seconds,
 * wrapping round.
 */
using UnityEngine;

public class ExampleSwapMaterials : MonoBehaviour
{
    public Material[] materials;
    public Renderer rend;
    public float changeInterval = 0.33F;
    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();
        rend.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (materials.Length == 0)
            return;
        // E.g. at Time.time 1.0 with interval 0.33, floor(3.03) gives 3, and with two materials 3
        // % 2 picks index 1.
        int index = Mathf.FloorToInt(Time.time / changeInterval);
        index = index % materials.Length;
        rend.sharedMaterial = materials[index];
    }
}
