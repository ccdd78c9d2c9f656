/*
 * A pooled falling note. OnMove records its start, sets the DSP-clock time it must be hit,
 * registers it in gm.noteObjects and starts NotesFall. Update fires a miss once that time plus
 * gm.inputOffset passes unhit, and NoteWasHit plays the destroy animation. A quarter second later
 * OnStop puts the note back and deactivates it for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Note : MonoBehaviour 
{
	public int key;

	[SerializeField]
	private float inputTime;

	public float InputTime
    {
        get { return inputTime; }
        set { inputTime = value; }
    }

	public KeyCode correctKey;
    private Vector3 originalPosition;
	
	private bool isMoving;	
	
	private GameManager gm;
	private Animator animator;
	public bool wasHit;
	IEnumerator coroutine;

	bool once;


	// Use this for initialization
	void Start ()
	{
		gm = GameManager.Instance;
		animator = GetComponent<Animator>();

	}

	// Called once per frame.
	void Update ()
	{		
		if((float)AudioSettings.dspTime - gm.dspOffset >= inputTime + gm.inputOffset && !once)
		{

			if(!wasHit && gameObject.activeInHierarchy)
			{

					gm.holders[key].SetTrigger("playMiss");
					Debug.Log(inputTime  + " " + ((float)AudioSettings.dspTime - gm.dspOffset));
					NoteWasHit();
			} 
			
			once = true;
			// The once latch stops the miss check from firing every frame, and SetOnce clears it
			// half a second later.
			Invoke("SetOnce", 0.5f);

		}


	}


	void SetOnce()
	{
		once = false;
	}


	public void OnStop()
	{
		gameObject.SetActive(true);
		gm.noteObjects.Remove(gameObject);
		gameObject.transform.position = originalPosition;
		wasHit = false;
		once = false;
		gameObject.SetActive(false);
	}

	public void NoteWasHit()
	{
		wasHit = true;
		animator.SetTrigger("destroy");
		Invoke("OnStop", 0.25f);
	}


	public void OnMove()
	{
		originalPosition = transform.position;
		// These are fetched again because OnMove can run before this object's Start has.
		gm = GameManager.Instance;
		animator = GetComponent<Animator>();
		
		// The note is due when it has covered gm.distance at gm.speed; with distance 6 and speed
		// 3, that is 2 s from now on the DSP clock.
		inputTime = ((float)AudioSettings.dspTime - gm.dspOffset) + gm.distance / gm.speed;

		gm.noteObjects.Add(gameObject);
		// It falls 2.4 units past the hit distance at the same speed, so with distance 6 and speed
		// 3 it moves 8.4 units over 2.8 s.
		coroutine = NotesFall(gameObject, originalPosition, originalPosition - new Vector3(0, gm.distance + 2.4f, 0), (gm.distance + 2.4f) / gm.speed );

		StartCoroutine(coroutine);

	}

	IEnumerator NotesFall(GameObject tempNote, Vector3 oldYPosition, Vector3 newYPosition, float time)
	{
		float startTime = Time.time;

		while (Time.time < startTime + time)
		{
			
			if(wasHit)
			{
				// It waits one more frame before stopping, so the note stays where it was hit
				// while it is destroyed.
				yield return null;
				break;
			}
				

			if(tempNote != null)
				tempNote.transform.position = Vector3.Lerp(oldYPosition, newYPosition, (Time.time - startTime) / time);

			yield return null;
		}
	}

	public void FindCorrectKey()
	{
		gm = GameManager.Instance;

		// Keys 0 to 5 take the matching KeysToHit entry, and any other key leaves correctKey
		// unchanged.
		switch (key)
		{
			case 0:
			correctKey = gm.KeysToHit[0];
			break;

			case 1:
			correctKey = gm.KeysToHit[1];
			break;
			
			case 2:
			correctKey = gm.KeysToHit[2];
			break;

			case 3:
			correctKey = gm.KeysToHit[3];
			break;

			case 4:
			correctKey = gm.KeysToHit[4];
			break;

			case 5:
			correctKey = gm.KeysToHit[5];
			break;
		}

	}

}
