using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/FlipEffect")]
public class FlipEffectTest : ImageEffectBase
{
    public Texture2D displacementMap;

    public float intensity;

    void Awake()
    {
        displacementMap = Resources.Load("RandomVectors") as Texture2D;
        shader = Resources.Load("FlipEffect") as Shader;

        intensity = 0.0f;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Intensity", intensity);
        material.SetTexture("_DispTex", displacementMap);

        Graphics.Blit(source, destination, material);
    }
}
