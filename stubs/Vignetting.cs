// Stand-in for Standard Assets' Vignetting image effect: the value that IntroScript drives, and
// nothing drawn.
using UnityEngine;

public class Vignetting : MonoBehaviour
{
    public float chromaticAberration;
}
