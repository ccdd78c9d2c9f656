/*
 * Camera image effect that feeds intensity and a displacement texture to its shader. On a random
 * share of frames it sets a random displacement and scale; every other frame sets displacement to
 * zero.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/DisplacementEffect")]
public class DisplaceEffect : ImageEffectBase
{
    public Texture2D displacementMap;

    float flicker;
    public float intensity;

    void Awake()
    {
        displacementMap = Resources.Load("RandomVectors") as Texture2D;
        shader = Resources.Load("DisplacementEffect") as Shader;

        intensity = 0.0f;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Intensity", intensity);
        material.SetTexture("_DispTex", displacementMap);
        flicker += Time.deltaTime * intensity;
        // The chance per frame is 5% times intensity, so intensity 0.4 gives 2%. At intensity 0
        // displace stays 0 and scale keeps its last value.
        if (Random.value < 0.05 * intensity)
        {
            material.SetFloat("displace", Random.value * intensity);
            material.SetFloat("scale", 1f - Random.value * intensity);
        }
        else
        {
            material.SetFloat("displace", 0f);
        }
        

        Graphics.Blit(source, destination, material);
    }
}
