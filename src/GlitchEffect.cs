using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/GlitchEffect")]
public class GlitchEffect : ImageEffectBase
{
    public Texture2D displacementMap;

    public float intensity;

    void Awake()
    {
        displacementMap = Resources.Load("RandomVectors") as Texture2D;
        shader = Resources.Load("GlitchEffect") as Shader;

        intensity = 0.0f;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Intensity", intensity);
        material.SetTexture("_DispTex", displacementMap);

        Graphics.Blit(source, destination, material);
    }
}
