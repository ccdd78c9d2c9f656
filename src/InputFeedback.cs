/*
 * Hides each lane's holder sprite while that lane's key is held and shows it otherwise, polling
 * every frame. Lanes come from GameManager's spawn points and holders.
 */
using UnityEngine;
using SonicBloom.Koreo;

public class InputFeedback : MonoBehaviour {

    [SerializeField]
    private PianoNote[] notes;

    [SerializeField]
    private SpriteRenderer[] holders;
    private GameManager gm;

    // Use this for initialization
    void Start()
    {
        gm = GameManager.Instance;

        // The notes array has a fixed size of 6, so more than six spawn points would overflow it.
        // Each holder sprite sits on the parent of GameManager's Animator for that lane.
        notes = new PianoNote[6];
        for (int i = 0; i < gm.spawnPoints.Length; i++)
        {
            notes[i] = gm.spawnPoints[i].GetComponent<PianoNote>();
        }

        holders = new SpriteRenderer[6];
        for(int i = 0; i < 6; i++)
        {
            holders[i] = gm.holders[i].transform.parent.GetComponent<SpriteRenderer>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        showFeedback();
    }

    void showFeedback()
    {
        for(int i = 0; i < 6; i++)
        {
            if (Input.GetKey(notes[i].correctKey))
            {
                holders[i].enabled = false;
            }
            else
            {
                dontShowFeedback(i);
            }
        }
    }

    void dontShowFeedback(int feedbackNum)
    {
        holders[feedbackNum].enabled = true;
    }
}
