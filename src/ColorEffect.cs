/*
 * Camera image effect that passes intensity and a displacement texture to its shader every frame
 * and, at random intervals scaled by intensity, sets a new random filterRadius.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;


[ExecuteInEditMode]
[AddComponentMenu("Image Effects/ColorEffect")]
public class ColorEffect : ImageEffectBase
{
    public Texture2D displacementMap;

    float flicker;
    float flickerTime = 0.5f;

    public float intensity;

    void Awake()
    {
        displacementMap = Resources.Load("RandomVectors") as Texture2D;
        shader = Resources.Load("ColorEffect") as Shader;

        intensity = 0.0f;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Intensity", intensity);
        material.SetTexture("_DispTex", displacementMap);
        // The timer grows by intensity per second. At intensity 0 it never passes flickerTime, so
        // filterRadius keeps its last value. At intensity 1 it fires after flickerTime seconds,
        // and each reset draws a new flickerTime in 0..1.
        flicker += Time.deltaTime * intensity;
        if (flicker > flickerTime)
        {
            material.SetFloat("filterRadius", Random.Range(-3f, 3f) * intensity);
            flicker = 0;
            flickerTime = Random.value;
        }

        Graphics.Blit(source, destination, material);
    }
}
