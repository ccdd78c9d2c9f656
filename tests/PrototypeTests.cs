/*
 * Plays the 3DPrototype scene to check that the sanity slider follows the camera's pitch and that
 * GlitchControl's intensity fields switch and feed the image effects on the main camera. Tests
 * change those fields, then step frames with Clock.RunTo; MaterialOf reads each effect's
 * non-public material by reflection to see the values handed to the shader.
 */
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class PrototypeTests
{
    [Fact]
    public void SanityFillsLookingForwardAndDrainsLookingDown()
    {
        Program.Play("3DPrototype", new string[0]);
        var slider = Object.FindObjectOfType<SanityManager>().sanitySlider;
        Assert.InRange(slider.value, 0.19f, 0.21f);

        // P toggles the camera between straight down and level; the slider sits near 0.2 while
        // level and at or just below 0 while looking down.
        Program.Run(new[] { "2.50 P" });
        Assert.Contains("2.50 MainCamera: rotation (90, 0, 0)", Engine.Trace);
        Assert.InRange(slider.value, -0.01f, 0f);

        Program.Run(new[] { "5.00 P" });
        Assert.Contains("5.00 MainCamera: rotation (0, 0, 0)", Engine.Trace);
        Assert.InRange(slider.value, 0.19f, 0.21f);
    }

    [Fact]
    public void GlitchControlSwitchesEachEffectByItsIntensity()
    {
        Program.Play("3DPrototype", new string[0]);
        var control = Object.FindObjectOfType<GlitchControl>();
        var color = control.GetComponent<ColorEffect>();
        var combo = control.GetComponent<GlitchEffect>();

        Assert.Contains("0.02 MainCamera: ColorEffect enabled", Engine.Trace);
        Assert.Contains("0.02 MainCamera: DisplaceEffect enabled", Engine.Trace);
        Assert.False(combo.enabled);
        Assert.False(control.GetComponent<FlipEffectTest>().enabled);
        Assert.Equal(0.5f, control.GetComponent<DisplaceEffect>().intensity);

        // A zero intensity switches its effect off and a positive one switches it on and copies
        // the value across, both on the frame printed as 2.02.
        control.colorInt = 0;
        control.comboInt = 0.3f;
        Clock.RunTo(2.1);
        Assert.Contains("2.02 MainCamera: ColorEffect disabled", Engine.Trace);
        Assert.Contains("2.02 MainCamera: GlitchEffect enabled", Engine.Trace);
        Assert.Equal(0.3f, combo.intensity);
        Assert.Equal(0f, color.intensity);
    }

    static Material MaterialOf(ImageEffectBase effect) =>
        (Material)typeof(ImageEffectBase).GetProperty("material", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(effect);

    [Fact]
    public void ImageEffectsSetTheirMaterialWhenTheCameraRenders()
    {
        Program.Play("3DPrototype", new string[0]);
        var control = Object.FindObjectOfType<GlitchControl>();
        var color = MaterialOf(control.GetComponent<ColorEffect>());

        Assert.Equal(1f, color.GetFloat("_Intensity"));
        Assert.Equal(0.5f, MaterialOf(control.GetComponent<DisplaceEffect>()).GetFloat("_Intensity"));
        // Re-rolled after 0.5 s at intensity 1, within ±3 × intensity.
        Assert.NotEqual(0f, color.GetFloat("filterRadius"));
        Assert.InRange(color.GetFloat("filterRadius"), -3f, 3f);

        control.flipInt = 0.4f;
        control.colorInt = 0;
        Clock.RunTo(2.1);
        Assert.Equal(0.4f, MaterialOf(control.GetComponent<FlipEffectTest>()).GetFloat("_Intensity"));
        // Switching ColorEffect off destroyed its material, so the reference read earlier now
        // compares equal to null.
        Assert.True(color == null);

        control.colorInt = 0.6f;
        Clock.RunTo(2.2);
        var rebuilt = MaterialOf(control.GetComponent<ColorEffect>());
        // Switching it back on builds a new material with the new 0.6 intensity rather than
        // reviving the old one.
        Assert.NotSame(color, rebuilt);
        Assert.Equal(0.6f, rebuilt.GetFloat("_Intensity"));
    }
}
