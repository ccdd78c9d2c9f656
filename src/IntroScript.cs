/*
 * Shows the intro card before a level, or sends any key press back to the main menu when
 * OverworldManager.Instance reports level -1; that instance must already exist when Start runs.
 * Otherwise Start fills the card's texts, and Update swings the camera's Vignetting aberration
 * each frame and lets ActivateContinue blink the prompt. The first key press, latched by hitOnce,
 * goes through StartIntroLoop to BeginSong, which loads the level's scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class IntroScript : MonoBehaviour {
	private Canvas vignettePanel;
	private Text titleText;
	private Text dscpText;
	private Text contText;
	
	private OverworldManager om;
	float speed;
	private bool hitOnce;
	public RectTransform loading;

	void Start()
	{
		om = OverworldManager.Instance;

		if(om.level != -1)
		{
			vignettePanel = FindObjectOfType<Canvas>();
			speed = 2.0f;
			// Child order on the Canvas matters: child 1 is taken as the title, 2 as the
			// description and 3 as the prompt.
			titleText = vignettePanel.transform.GetChild(1).gameObject.GetComponent<Text>();
			dscpText = vignettePanel.transform.GetChild(2).gameObject.GetComponent<Text>();
			contText = vignettePanel.transform.GetChild(3).gameObject.GetComponent<Text>();

			ChangeText();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(om.level != -1)
		{
			// Negates PingPong, giving a value that swings between 0 and -10 over time.
			Camera.main.GetComponent<Vignetting>().chromaticAberration = -Mathf.PingPong(Time.time * speed, 10f);
			ActivateContinue();
		}
		else
		{
			if(Input.anyKeyDown)
			{
				SceneManager.LoadScene("MainMenu");

			}
		}

	}

	void BeginSong()
	{

		switch(om.level)
		{
			case 0: 
			SceneManager.LoadScene("tutorial");
			break;

			case 1:
			SceneManager.LoadScene("Level1");
			break;

			case 2:
			SceneManager.LoadScene("feedbackPrototype");
			break;
		}

	}

	void StartIntroLoop()
	{
		Camera.main.GetComponent<Vignetting>().enabled = false;

		// Level 0 shows the loading panel and loads at once, while other levels hide the card,
		// fire the animation and load five seconds later.
		if(om.level != 0)
		{
			vignettePanel.gameObject.SetActive(false);
			GetComponent<Animator>().SetTrigger("superHardWay");
			Invoke("BeginSong", 5.0f);
		}
		else
		{
			loading.gameObject.SetActive(true);
			BeginSong();
		}

	}

	void ChangeText()
	{
		titleText.text = "REHEARSAL";
		dscpText.text = "Almost time for the big audition... deep breaths. Room's empty. Just practice a bit, get the edge off.\n\n-Damon";
	}

	void ActivateContinue()
	{
		if(Time.time >= 2)
		{
			// Time.time counts from game start. At 2.5 s the floor is 0 and the prompt shows, and
			// at 3.4 s it is 1 and hides, so the prompt is on one second and off the next.
			if(Mathf.FloorToInt(Time.time % 2) == 0)
				contText.gameObject.SetActive(true);
			else
				contText.gameObject.SetActive(false);

			if(Input.anyKeyDown && !hitOnce)
			{
				hitOnce = true;
				StartIntroLoop();			
			}
		}

	}

}
