/*
 * Every frame, turns four camera effects on or off to match their public intensity fields,
 * enabling each one only while its value is nonzero. It copies each value into its effect's
 * intensity, and the public booleans mirror the enabled states.
 */
using UnityEngine;


    public class GlitchControl : MonoBehaviour
    {
	  
	    FlipEffectTest flipScript;
        ColorEffect colorScript;
        DisplaceEffect dispScript;
        GlitchEffect comboScript;

        public float dispInt;
        public float flipInt;
        public float colorInt;
        public float comboInt;

        public bool displaceOn;
        public bool flipOn;
        public bool colorOn;
        public bool comboOn;


    void Start () {
	    // All four effect components are looked up on this same GameObject; Update uses them every
	    // frame.
	    flipScript = GetComponent<FlipEffectTest>();
        colorScript = GetComponent<ColorEffect>();
        dispScript = GetComponent<DisplaceEffect>();
        comboScript = GetComponent<GlitchEffect>();
	}
	
	void Update () {

        CheckIntensities();
	}

    void CheckIntensities()
    {
        


        if (flipInt != 0)
        {
            flipOn = true;
            flipScript.enabled = true;
        }
        else
        {
            flipOn = false;
            flipScript.enabled = false;
        }

        if (dispInt != 0)
        {
            displaceOn = true;
            dispScript.enabled = true;
        }
        else
        {
            displaceOn = false;
            dispScript.enabled = false;
        }

        if (colorInt != 0)
        {
            colorOn = true;
            colorScript.enabled = true;
        }
        else
        {
            colorOn = false;
            colorScript.enabled = false;
        }

        if (comboInt != 0)
        {
            comboOn = true;
            comboScript.enabled = true;
        }
        else
        {
            comboOn = false;
            comboScript.enabled = false;
        }

        // Intensities are copied even to disabled effects, so the value is already in place when
        // an effect is turned on.
        comboScript.intensity = comboInt;
        flipScript.intensity = flipInt;
        colorScript.intensity = colorInt;
        dispScript.intensity = dispInt;

    }


}
