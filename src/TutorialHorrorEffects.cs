/*
 * In the tutorial scene, shows the lightsOut object 70 s after Start. 17.5 s later it shows
 * lightsIn and hides the score and streak texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialHorrorEffects : MonoBehaviour {

	public GameObject lightsOut;
	public GameObject lightsIn;

	GameManager gm;

	// Use this for initialization
	void Start () 
	{	
		gm = GameManager.Instance;
		
		if(SceneManager.GetActiveScene().name == "tutorial")
		{
						Invoke("LightsOffandOn", 70);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{

	}	


	void LightsOffandOn()
	{
		StartCoroutine("SwitchLightsOffandOn");
	}

	IEnumerator SwitchLightsOffandOn()
	{
		lightsOut.SetActive(true);
		yield return new WaitForSeconds(17.5f);
			lightsIn.SetActive(true);
			// The score and streak texts are hidden, and nothing here shows them again.
			gm.scoreText.gameObject.SetActive(false);
			gm.streakText.gameObject.SetActive(false);

		yield return null;
	}


}
