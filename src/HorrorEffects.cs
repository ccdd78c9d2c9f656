/*
 * Stages horror effects from GameManager's score. Each frame it fades this object's sprite as the
 * score climbs, steps the camera GlitchEffect's intensity, and shows MonsterGirl with the radio in
 * two score bands. A separate one-time jump scare briefly swaps this object for MonsterGirl. GM is
 * read in Start, after GameManager's Awake has set Instance.
 */
using UnityEngine;

public class HorrorEffects : MonoBehaviour
{
    GameManager GM;
    /// <summary>
    /// Counts jump scares; 0 arms it and 1 lets TurnOffScaryPic restore the scene.
    /// </summary>
    int scareCount;

    public GameObject MonsterGirl;
    SpriteRenderer theaterColor;
    public GameObject darkTheater;

    AudioSource creepyRadio;
    bool creepyRadioPlayed;

    Camera cam;

    void Start()
    {
        GM = GameManager.Instance;
        theaterColor = GetComponent<SpriteRenderer>();
        creepyRadio = GetComponent<AudioSource>();
        cam = FindObjectOfType<Camera>();
    }

    void Update()
    {

        // Runs before the band check, so in 350 to 399 the 0.8 glitch from scare replaces the 0.5
        // set here.
        updateTheater();

        // Scores of 350 to 399 and 450 to 499 scare, and all other scores unscare. Both run every
        // frame, and creepyRadioPlayed keeps Play and Stop from being called again each frame.
        if (GM.score >= 350f && GM.score < 400f)
        {
            scare();
        }
        else if (GM.score >= 400f && GM.score < 450f)
        {
            unscare();
        }
        else if (GM.score >= 450f && GM.score < 500f)
        {
            scare();
        }
        else if (GM.score >= 500f)
        {
            unscare();
        }
        else if(GM.score < 350f)
        {
            unscare();
        }

        
        // Fires on the first key press after 7.3 s of playback. It shows MonsterGirl, hides this
        // object and schedules TurnOffScaryPic 0.75 s later. scareCount keeps it to one time.
        if ((float)AudioSettings.dspTime - GM.dspOffset > 7.3f && scareCount == 0 && Input.anyKeyDown)
        {
            
            MonsterGirl.SetActive(true);
            gameObject.SetActive(false);
            Invoke("TurnOffScaryPic", .75f);
            scareCount++;
        }


    }

    void TurnOffScaryPic()
    {
        // Acts only after the first jump scare: it hides MonsterGirl and reactivates this object.
        if(scareCount == 1)
        {
            TurnOff(MonsterGirl);
            gameObject.SetActive(true);
        }
        
        
    }

    void TurnOff(GameObject objToTurnOff)
    {
        objToTurnOff.SetActive(false);
    }

    /// <summary>
    /// Alpha drops by 0.1 per band; a score of 120 falls in 100 to 129 and gets 0.6. Scores below
    /// 30 and from 400 to 499 leave the color as it was. At 210 to 229 the glitch turns on at 0.2,
    /// at 260 to 399 it rises to 0.5, and from 500 the sprite is fully opaque and the glitch is
    /// off.
    /// </summary>
    void updateTheater()
    {
        if(GM.score >= 30 && GM.score < 50)
        {
            theaterColor.color = new Color(1f, 1f, 1f, .9f);
        }
        else if (GM.score >= 50 && GM.score < 80)
        {
            theaterColor.color = new Color(1f, 1f, 1f, .8f);
        }
        else if (GM.score >= 80 && GM.score < 100)
        {
            theaterColor.color = new Color(1f, 1f, 1f, .7f);
        }
        else if (GM.score >= 100 && GM.score < 130)
        {
            theaterColor.color = new Color(1f, 1f, 1f, .6f);
        }
        else if (GM.score >= 130 && GM.score < 160)
        {
            theaterColor.color = new Color(1f, 1f, 1f, .5f);
        }
        else if (GM.score >= 160 && GM.score < 190)
        {
            theaterColor.color = new Color(1f, 1f, 1f, .4f);
        }
        else if (GM.score >= 190 && GM.score < 210)
        {
            theaterColor.color = new Color(1f, 1f, 1f, .3f);
        }
        else if (GM.score >= 210 && GM.score < 230)
        {
            theaterColor.color = new Color(1f, 1f, 1f, .2f);
            cam.GetComponent<GlitchEffect>().enabled = true;
            cam.GetComponent<GlitchEffect>().intensity = .2f;
        }
        else if (GM.score >= 230 && GM.score < 260)
        {
            theaterColor.color = new Color(1f, 1f, 1f, .1f);
        }
        else if (GM.score >= 260 && GM.score < 400)
        {
            theaterColor.color = new Color(1f, 1f, 1f, 0f);
            cam.GetComponent<GlitchEffect>().intensity = .5f;
        }
        else if (GM.score >= 500)
        {
            theaterColor.color = new Color(1f, 1f, 1f, 1f);
            cam.GetComponent<GlitchEffect>().enabled = false;
        }
    }

    /// <summary>
    /// Swaps the dark theater sprite for MonsterGirl's and raises the glitch to 0.8.
    /// </summary>
    void scare()
    {
        darkTheater.GetComponent<SpriteRenderer>().enabled = false;
        MonsterGirl.GetComponent<SpriteRenderer>().enabled = true;
        if (!creepyRadioPlayed)
        {
            creepyRadio.Play();
        }
        creepyRadioPlayed = true;
        cam.GetComponent<GlitchEffect>().intensity = .8f;




    }

    /// <summary>
    /// Reverses scare: it shows the dark theater, hides MonsterGirl, stops the radio and sets the
    /// glitch back to 0.2.
    /// </summary>
    void unscare()
    {
        darkTheater.GetComponent<SpriteRenderer>().enabled = true;
        MonsterGirl.GetComponent<SpriteRenderer>().enabled = false;
        if (creepyRadioPlayed)
        {
            creepyRadio.Stop();
        }
        creepyRadioPlayed = false;
        cam.GetComponent<GlitchEffect>().intensity = .2f;

    }

}
