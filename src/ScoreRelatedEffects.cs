/*
 * Each frame ties GM.score to theater and horror effects. updateTheater fades this sprite's alpha
 * in steps and drives the camera's GlitchEffect, and score bands 350 to 399 and 450 to 499 call
 * scare while other bands call unscare. Two timed scares run once each, in order through
 * scareCount, at 48.75 s and 82.5 s of DSP time past GM.dspOffset, and TurnOffScaryPic ends them.
 */
using UnityEngine;

public class ScoreRelatedEffects : MonoBehaviour
{

    SpriteRenderer theaterColor;

    OverworldManager om;

    public GameObject darkTheater;
    public GameObject monsterGirl;
    public GameObject monsterGirl1;

    GameManager GM;
    int scareCount;
    private AudioSource creepyRadio;
    private bool creepyRadioPlayed;
    public Camera cam;

    void Start()
    {
        om = OverworldManager.Instance;
        if (om.level == 1)
            Debug.Log("hi");

        GM = GameManager.Instance;
        
        theaterColor = GetComponent<SpriteRenderer>();

        creepyRadio = GetComponent<AudioSource>();

        // This replaces any camera set in the Inspector with the first Camera found.
        cam = FindObjectOfType<Camera>();
    }


    // Update is called once per frame
    void Update()
    {
        // updateTheater runs before the band checks, so the glitch intensity that scare or unscare
        // sets in the same frame is the one that stands.
        updateTheater();

        if (GM.score >= 350 && GM.score < 400)
        {
            scare();
        } else if (GM.score >= 400 && GM.score < 450)
        {
            unscare();
        } else if (GM.score >= 450 && GM.score < 500)
        {
            scare();
        } else if (GM.score == 500)
        {
            unscare();
        } else if (GM.score < 350)
        {
            unscare();
        }

        // The first scare shows monsterGirl1's sprite for 1.5 s and forces the glitch on at 0.7;
        // scareCount going to 1 keeps it from repeating.
        if (GM.gameHasStarted && (float)AudioSettings.dspTime - GM.dspOffset > 48.75f && scareCount == 0)
        {

            monsterGirl1.GetComponent<SpriteRenderer>().enabled = true;
            Invoke("TurnOffScaryPic", 1.5f);

            if(cam.GetComponent<GlitchEffect>().enabled == false || cam.GetComponent<GlitchEffect>().intensity != 0.7f )
            {
            cam.GetComponent<GlitchEffect>().enabled = true;
            cam.GetComponent<GlitchEffect>().intensity = 0.7f;
            }

            scareCount += 1;
        
        }

        // This fires only after the first scare has raised scareCount to 1. The figure stays
        // active for 3 s, and unscare holds off during that time.
        if (GM.gameHasStarted && (float)AudioSettings.dspTime - GM.dspOffset > 82.5f && scareCount == 1)
        {

            monsterGirl.SetActive(true);
            scare();
            Invoke("TurnOffScaryPic", 3);


            scareCount += 1;
        
        }
    }



    /// <summary>
    /// Hides both scare figures, whichever scare called it, and leaves the glitch on only in the
    /// score bands that keep it on, 210 to 499.
    /// </summary>
    void TurnOffScaryPic()
    {
        TurnOff(monsterGirl1);
        monsterGirl.SetActive(false);
        cam.GetComponent<GlitchEffect>().enabled = GM.score >= 210 && GM.score < 500;

        gameObject.SetActive(true);
    }

    void TurnOff(GameObject objToTurnOff)
    {
        objToTurnOff.GetComponent<SpriteRenderer>().enabled = false;
    }

    void updateTheater()
    {
        // Alpha drops by 0.1 per band, from 0.9 at 30 to 0 at 260. Scores under 30 and from 400 to
        // 499 match no band, so the alpha keeps its last value.
        if (GM.score >= 30 && GM.score < 50)
        {
            theaterColor.color = new Color(1, 1, 1, 0.9f);
        } else if (GM.score >= 50 && GM.score < 80)
        {
            theaterColor.color = new Color(1, 1, 1, 0.8f);
        } else if (GM.score >= 80 && GM.score < 100)
        {
            theaterColor.color = new Color(1, 1, 1, 0.7f);
        } else if (GM.score >= 100 && GM.score < 130)
        {
            theaterColor.color = new Color(1, 1, 1, 0.6f);
        } else if (GM.score >= 130 && GM.score < 160)
        {
            theaterColor.color = new Color(1, 1, 1, 0.5f);
        } else if (GM.score >= 160 && GM.score < 190)
        {
            theaterColor.color = new Color(1, 1, 1, 0.4f);
        } else if (GM.score >= 190 && GM.score < 210)
        {
            theaterColor.color = new Color(1, 1, 1, 0.3f);
        } else if (GM.score >= 210 && GM.score < 230)
        {
            theaterColor.color = new Color(1, 1, 1, 0.2f);
            cam.GetComponent<GlitchEffect>().enabled = true;
            cam.GetComponent<GlitchEffect>().intensity = 0.2f;
        } else if (GM.score >= 230 && GM.score < 260)
        {
            theaterColor.color = new Color(1, 1, 1, 0.1f);
        } else if (GM.score >= 260 && GM.score < 400)
        {
            theaterColor.color = new Color(1, 1, 1, 0f);
            cam.GetComponent<GlitchEffect>().intensity = 0.5f;
        }
        else if(GM.score >= 500)
        {
            theaterColor.color = new Color(1,1,1,1);
            
            cam.GetComponent<GlitchEffect>().enabled = false;

        }
    }

    void scare()
    {
        // The radio starts only on the first scare after an unscare, since unscare clears the
        // flag.
        if (creepyRadioPlayed == false)
        {
            creepyRadio.Play();
        }
        creepyRadioPlayed = true;
        cam.GetComponent<GlitchEffect>().intensity = 0.9f;
    }

    void unscare()
    {
        // The second scare keeps its radio and glitch until TurnOffScaryPic hides its figure.
        if (monsterGirl.activeInHierarchy)
            return;
        if (creepyRadioPlayed == true)
        {
            creepyRadio.Stop();
        }
        creepyRadioPlayed = false;
        cam.GetComponent<GlitchEffect>().intensity = 0.2f;

    }
}
