/*
 * Plays this object's AudioSource each time PlaySound is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuButton : MonoBehaviour 
{
	
	public void PlaySound()
	{
		GetComponent<AudioSource>().Play();

	}
		
}
