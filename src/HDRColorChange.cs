/*
 * Turns on this object's material emission at start with an HDR color, and hands the same color to
 * dynamic global illumination so the scene lighting picks it up.
 */
using UnityEngine;

public class HDRColorChange : MonoBehaviour
{
    private Renderer rend;

    [ColorUsageAttribute(true, true, 0f, +8f, 0.125f, +8f)]
    public Color colorStart = Color.white;

    void Start()
    {
        //rend necessary for dynamic Global Illumination updates
        rend = GetComponent<Renderer>();
        Material mat = rend.material;
        // Without this keyword, the emission color set below has no visible effect.
        mat.EnableKeyword("_EMISSION");
        mat.SetColor("_EmissionColor", colorStart);
        DynamicGI.SetEmissive(rend, colorStart);
        DynamicGI.UpdateEnvironment();
    }

}
