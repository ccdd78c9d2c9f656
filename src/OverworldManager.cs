/*
 * A singleton kept across scene loads that records the current level: -1 for the menu, 0 for
 * tutorial or intro, 1 for Level1, 2 for feedbackPrototype and 3 for 3DPrototype. Awake derives
 * the level from the active scene name, and NewGame sets it and loads the scene.
 * LoadCorrectKoreography picks a Koreography resource, track name and starting health for a level
 * and hands the loaded asset to Koreographer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SonicBloom.Koreo;
using UnityEngine.UI;
using Koreographer = SonicBloom.Koreo.Koreographer;


public class OverworldManager : MonoBehaviour {

	private Image[] interstitials;
	public Image currentInterstitial;

	public string nameOfPath;
	public string nameOfKoreoEvent;
	public int sceneHealth;
	//nameOfEvent going to be something the track name is set to in the Koreography Editor.
	

	private static OverworldManager instance;
	public int level;

	private Koreography koreo;
    public static OverworldManager Instance
    {
        get
        {
            return instance;
        }
    }

	public bool isMenu;


	void Awake ()
	{
		// This runs before the duplicate check, so a copy that is about to be destroyed never
		// changes the surviving instance.
		LevelCheckStart();

		if (instance == null)
        {
            instance = this;
			DontDestroyOnLoad(this.gameObject);
        }
        else if (this != instance)
        {
			// A copy created in the main menu replaces the old instance, so the level resets to -1
			// there; copies in other scenes remove themselves.
			if(isMenu)
			{
				Destroy(instance.gameObject);
				instance = this;
				DontDestroyOnLoad(this.gameObject);
			}
			else
				Destroy(this.gameObject);
        }
	}
	
	public void SceneCheck()
	{
		if(isMenu)
			level = -1;
	}


	public void NewGame(int levelNum)
	{
		isMenu = false;

		level = levelNum;

		switch(levelNum)
		{
			case -1:
			Application.Quit();
			break;

			// Level 0 opens the Intro scene first, and IntroScript.BeginSong then loads tutorial.
			case 0: 
			SceneManager.LoadScene("Intro");
			break;
			
			case 1:	
			SceneManager.LoadScene("Level1");
			break;

			case 2:
			SceneManager.LoadScene("feedbackPrototype");
			break;

			case 3:
			SceneManager.LoadScene("3DPrototype");
			break;
		}
	}


	public void LoadCorrectKoreography(int levelNum)
	{
		switch(levelNum)
		{

			case 0: 
			nameOfPath = "Koreographer Assets/TutorialLevelKoreography";
			nameOfKoreoEvent = "TutorialLevelTrack";
			sceneHealth = 20;
			break;
			
			case 1:	
			nameOfPath = "Koreographer Assets/Level1Koreography";
			nameOfKoreoEvent = "Level1Track";
			sceneHealth = 10;
			break;

			case 2:
			nameOfPath = "Koreographer Assets/Level1Koreography";
			nameOfKoreoEvent = "Level1Track";
			sceneHealth = 10;
			break;

			// Levels 2 and 3 reuse Level1's koreography, and level 3 keeps the last sceneHealth
			// set.
			case 3:
			nameOfPath = "Koreographer Assets/Level1Koreography";
			nameOfKoreoEvent = "Level1Track";
			break;

			case -1:
			nameOfPath = " ";
			nameOfKoreoEvent = " ";
			Debug.Log("welcome to the menu");
			break;

		}

		// Values outside -1 to 3 leave the previous path and track name in place.
		koreo = Resources.Load<Koreography>(nameOfPath);
		Koreographer.Instance.LoadKoreography(koreo);
	}

	void LevelCheckStart()
	{
		if(SceneManager.GetActiveScene().name == "MainMenu")
		{
			isMenu = true;
			level = -1;
		}
		else
		{
			isMenu = false;
			if(SceneManager.GetActiveScene().name == "Level1")
				level = 1;
			else if(SceneManager.GetActiveScene().name == "feedbackPrototype")
				level = 2;

			else if(SceneManager.GetActiveScene().name == "3DPrototype")
				level = 3;	
				
			else if(SceneManager.GetActiveScene().name == "TutorialLevel" ||
			SceneManager.GetActiveScene().name == "Intro" ||
			SceneManager.GetActiveScene().name == "tutorial")
				level = 0;
			else
				level = -1;
		}


	}



}
