/*
 * P swaps the camera between facing ahead and pitched 90 degrees down. The slider starts at 0,
 * rises by increaseAmount per second while facing ahead and falls by decreaseAmount per second
 * while looking down.
 */
using UnityEngine;
using UnityEngine.UI;


public class SanityManager : MonoBehaviour
{
    public Slider sanitySlider;
    public float decreaseAmount;
    public float increaseAmount;
    private bool isLookingDown = false;
    public GameObject gameManager;

    public Camera cam;

    // Start is called before the first frame update
    void Start()
    {
        sanitySlider.value = 0;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            if (isLookingDown)
            {
                cam.transform.rotation = Quaternion.Euler(0, 0, 0);
                isLookingDown = false;
            }
            else
            {
                cam.transform.rotation = Quaternion.Euler(90, 0, 0);
                isLookingDown = true;
            }
        }

        if (!isLookingDown)
        {
            increaseInsanity();
        } else
        {
            decreaseInsanity();
        }

    }

    void increaseInsanity()
    {
        // With increaseAmount 0.1, the slider climbs from 0 to 1 in ten seconds and then only logs
        // each frame.
        if (sanitySlider.value < 1)
        {
            sanitySlider.value += increaseAmount * Time.deltaTime;
        } else if (sanitySlider.value >= 1)
        {
            Debug.Log("you crazy");
        }
        
    }

    void decreaseInsanity()
    {
        if(sanitySlider.value >0)
        {
            sanitySlider.value -= decreaseAmount * Time.deltaTime;
        }
    }
}
