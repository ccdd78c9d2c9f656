/*
 * A scene-level singleton, set in Start so the last one to start wins and null before then. It
 * plays a random miss clip loaded from Resources SFX/MissNote. In the tutorial scene it also plays
 * lightsOut 70 s after Start and lightsIn 17.5 s after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundEffectsManager : MonoBehaviour {

	private AudioClip[] wrongKeySound;
	private AudioSource wrongKeySoundSource;

	public AudioSource lightsOut;
	public AudioSource lightsIn;

	private static SoundEffectsManager singleton;

	public static SoundEffectsManager Singleton
	{
		get{ return singleton; }
	}

    // Use this for initialization

	void Start () 
	{	
		singleton = this;
		wrongKeySound = Resources.LoadAll<AudioClip>("SFX/MissNote");

		wrongKeySoundSource = GetComponent<AudioSource>();

		if(SceneManager.GetActiveScene().name == "tutorial")
		{
						Invoke("LightsOffandOn", 70);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{

	}	


	public void PlayWrongKeySound()
	{
		// Random.Range with int bounds excludes the top, so every loaded clip can be picked.
		wrongKeySoundSource.clip = wrongKeySound[Random.Range (0, wrongKeySound.Length)];
		wrongKeySoundSource.Play();
	}

	void LightsOffandOn()
	{
		StartCoroutine("SwitchLightsOffandOn");
	}

	IEnumerator SwitchLightsOffandOn()
	{
		lightsOut.Play();
		yield return new WaitForSeconds(17.5f);
			lightsIn.Play();
		yield return null;
	}


}
