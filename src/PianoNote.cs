/*
 * A pooled note that slides and scales toward its child marker, then dissolves when hit. OnMove
 * caches the transform and material, sets the due time on the DSP clock, registers in
 * gm.noteObjects and starts NotesFall. Once gm.gameHasStarted, Update reports a single miss and
 * resets at once after inputTime plus inputOffsetPast passes unhit. NoteWasHit starts the 0.5 s
 * dissolve and spawns dissolvePart, and OnStop restores position, scale, rotation and slice, then
 * deactivates the note.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PianoNote : MonoBehaviour 
{
	GameObject noteEnd;
	IEnumerator coroutine;
	
	
	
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

	private Vector3 originalScale;
    private Quaternion originalRotation;
	
	private bool isMoving;	
	
	private GameManager gm;
	[SerializeField]
	private Material dissolve;

	public GameObject dissolvePart;

	public bool wasHit;
	bool once;

	void Start ()
	{
		gm = GameManager.Instance;
		noteEnd = transform.GetChild(0).gameObject;
	}
	
	void Update ()
	{		
		if(gm.gameHasStarted)
			if((float)AudioSettings.dspTime - gm.dspOffset >= inputTime + gm.inputOffsetPast && !wasHit && !once)
			{
				gm.holders[key].SetTrigger("playMiss");
				
				once = true;
				OnStop();
			}
	}

	IEnumerator NotesFall(GameObject tempNote, Vector3 oldYPosition, Vector3 newYPosition, float time)
	{
		float startTime = Time.time;
		// The note ends at scale (1,1,1) whatever its size at launch, and OnStop restores the
		// cached originalScale.
		Vector3 oldScale = tempNote.transform.localScale;

		while (Time.time < startTime + time)
		{

			if(wasHit)
			{
				yield break;
			}
				
			if(tempNote != null)
				{
					tempNote.transform.position = Vector3.Lerp(oldYPosition, newYPosition, (Time.time - startTime) / time);
					tempNote.transform.localScale = Vector3.Lerp(oldScale, new Vector3(1,1,1), (Time.time - startTime) / time);

				}
			yield return null;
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
		gameObject.transform.localScale = originalScale;
		gameObject.transform.rotation = originalRotation;
		// Renderer.material gives this renderer its own material instance, so resetting
		// _SliceAmount to 0 affects only this note.
		dissolve = GetComponent<SpriteRenderer>().material;
		dissolve.SetFloat("_SliceAmount", 0);
		wasHit = false;
		gameObject.SetActive(false);
	}

	public void NoteWasHit()
	{
		
		wasHit = true;
		StartCoroutine(Dissolve());

		Invoke("OnStop", 0.5f);
		// The particle spawns at the note's x and y but at z -4.5.
		Instantiate(dissolvePart, new Vector3(transform.position.x, transform.position.y, -4.5f), Quaternion.identity);

	}


	public void OnMove()
	{
		dissolve = GetComponent<SpriteRenderer>().material;
		gm = GameManager.Instance;
		once = false;
		originalRotation = transform.rotation;
		originalPosition = transform.position;
		originalScale = transform.localScale;

		noteEnd = transform.GetChild(0).gameObject;
		
		inputTime = ((float)AudioSettings.dspTime - gm.dspOffset) + gm.distance / gm.speed;
		gm.noteObjects.Add(gameObject);

		// The end point is copied as a value when the note launches; the child moves with its
		// parent and would otherwise pull the target along.
		coroutine = NotesFall(gameObject, originalPosition, noteEnd.transform.position, gm.distance / gm.speed);

		StartCoroutine(coroutine);

	}

	public void FindCorrectKey()
	{
		gm = GameManager.Instance;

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

	IEnumerator Dissolve()
	{
		dissolve = GetComponent<SpriteRenderer>().material;

		// The slice rises linearly, reaching 0.5 at 0.25 s. Its last value can fall just short of
		// 1, and OnStop sets it back to 0 anyway.
		float duration = 0.5f;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            dissolve.SetFloat("_SliceAmount", Mathf.Lerp(0, 1, elapsedTime / duration));

            elapsedTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
	}


}
