/*
 * Runs a rhythm level. It pools clones of the six note prefabs, spawns them from Koreographer
 * events once the level audio is playing, and records key presses timed against the DSP clock. It
 * then matches those presses to the notes listed in noteObjects. Timing windows grade each hit and
 * trigger the lane's holder animation, while misses and stray keys cut streak, score and health.
 * Start must run before Update, because Start builds keysToHit, the inputs dictionary and the
 * pool. Other scripts reach this object through the static Instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SonicBloom.Koreo;

public class GameManager : MonoBehaviour
{
    public List<GameObject> noteObjects = new List<GameObject>();
    private List<GameObject> notesPool = new List<GameObject>();

    private OverworldManager om;

    public bool isController;

    /// <summary>
    /// Pending press times per lane key, in seconds since dspOffset; CheckScore consumes them.
    /// </summary>
    public Dictionary<KeyCode, List<float>> inputs;
    private KeyCode[] keysToHit;
    private KeyCode[] controllerKeys;
    private KeyCode[] keyboardKeys;
    private static GameManager instance;

    public float speed;
    public float distance;
    public GameObject[] spawnPoints;
    /// <summary>
    /// DSP time captured when the level audio is first seen playing; every input time is measured
    /// from it.
    /// </summary>
    public float dspOffset;
    private int notePlacement;
    public Text scoreText;
    public Text streakText;
    private int health;
    private int streak;
    private int missStreak;
    private string streakpfx;
    public int score;
    public int correctNotes;
    /// <summary>
    /// Early tolerance: a press counts for a note from InputTime - inputOffset onward.
    /// </summary>
    public float inputOffset;
    public float inputOffsetPast;
    private GameObject noteToSpawn;
    private PianoNote noteToHit;
    /// <summary>
    /// Flags that let each lane named by one event claim only one pooled note.
    /// </summary>
    private bool spawned1, spawned2;
    public Animator[] holders;
    public Image ending;
    public bool gameHasStarted;
    public Koreography koreo;

    /// <summary>
    /// Half-widths in seconds of the grading windows that CheckDifferentiatedInputs uses.
    /// </summary>
    private float poorTime, goodTime, perfectTime, timeWindow;

    public KeyCode[] KeysToHit {get {return keysToHit;}}
    public static GameManager Instance { get { return instance; } }

    void Awake()
    {

        // Set in Awake so that any Start method, which runs after all Awake calls, can read
        // Instance.
        instance = this;
        inputOffsetPast = 0.3f;

    }

    void Start()
    {
        om = OverworldManager.Instance;
        // Lane order matters: index i in keysToHit is lane i for inputs, holders and note keys.
        controllerKeys = new KeyCode[] {KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.F, KeyCode.Space};
        keyboardKeys = new KeyCode[] {KeyCode.S, KeyCode.D, KeyCode.F, KeyCode.J, KeyCode.K, KeyCode.L};

        if(isController)
        {
            keysToHit = controllerKeys;
        }
        else
        {
            keysToHit = keyboardKeys;
        }

        koreo = Resources.Load<Koreography>("Koreographer Assets/Level1Koreography");

        holders = new Animator[6] ;
        for (int x = 0; x < holders.Length; x++)
        {
            // The i-th child of the object tagged holders provides lane i's Animator, through that
            // child's first child.
            holders[x] = GameObject.FindGameObjectWithTag("holders").transform.GetChild(x).transform.GetChild(0).gameObject.GetComponent<Animator>();
        }
        // Perfect is ±0.1 s and good is ±0.3 s. The poor window copies inputOffset only here, so
        // later changes to inputOffset widen the hit check but not the poor grade.
        perfectTime = 100f / 1000f;
        goodTime = 300f / 1000f;
        poorTime = inputOffset;

        inputs = new Dictionary<KeyCode, List<float>>();

        // One list per lane key; a repeated key in keysToHit would make Add throw.
        inputs.Add(keysToHit[0], new List<float>());
        inputs.Add(keysToHit[1], new List<float>());
        inputs.Add(keysToHit[2], new List<float>());
        inputs.Add(keysToHit[3], new List<float>());
        inputs.Add(keysToHit[4], new List<float>());
        inputs.Add(keysToHit[5], new List<float>());

        for (int x = 0; x < spawnPoints.Length; x++)
        {
            spawnPoints[x].GetComponent<PianoNote>().FindCorrectKey();
            // The prefabs get their key and are hidden before cloning, so every clone starts
            // inactive with the same setup.
            spawnPoints[x].SetActive(false);

        }

        for (int x = 0; x < spawnPoints.Length; x++)
        {

            // Five clones per spawn point, for example 30 for six lanes. SpawnNote only uses
            // inactive clones, so a sixth live note on one lane finds none and is not spawned.
            for (int y = 0; y < 5; y++)
            {
                noteToSpawn = Instantiate(spawnPoints[x], spawnPoints[x].transform.position, Quaternion.identity);
                noteToSpawn.GetComponent<PianoNote>().enabled = true;
                noteToSpawn.GetComponent<PianoNote>().FindCorrectKey();
                noteToSpawn.SetActive(false);
                notesPool.Add(noteToSpawn);
            }


        }


    }

	void Update ()
    {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
            om.isMenu = true;
            om.level = -1;
        }

        // Runs once, when the AudioSource first reports a nonzero sample position. It loads the
        // koreography for om.level, hooks SpawnNote to its event and fixes the time origin.
        if(gameHasStarted == false && GetComponent<AudioSource>().timeSamples != 0)
        {
            om.LoadCorrectKoreography(om.level);
            Koreographer.Instance.RegisterForEvents(om.nameOfKoreoEvent, SpawnNote);
            dspOffset = (float)AudioSettings.dspTime;
            health = om.sceneHealth;
            gameHasStarted = true;
        }

        // Begin input related stuff
        if (Input.anyKeyDown)
        {
            // Only one key per frame is recorded, because the else-if chain stops at the first
            // lane key that went down.
            CheckPlayerInput();

        }

        // End of input related stuff

        if (gameHasStarted == true && ((float)AudioSettings.dspTime - dspOffset) > 97f)
        {
            ending.gameObject.SetActive(true);
            if(Input.GetKeyDown(KeyCode.Return))
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
                om.isMenu = true;
                om.level = -1;
            }
        }

        SetScore();
    }

    void SetScore()
    {
        // Ten points per net correct note, so the score goes negative after more misses than hits.
        score = correctNotes * 10;
        scoreText.text = "" + score;
    }

    void CheckPlayerInput()
    {
        var input = (float)AudioSettings.dspTime - dspOffset;

        if (Input.GetKeyDown(keysToHit[0]))
        {
            inputs[keysToHit[0]].Add(input);
        }
        else if (Input.GetKeyDown(keysToHit[1]))
        {
            inputs[keysToHit[1]].Add(input);
        }
        else if (Input.GetKeyDown(keysToHit[2]))
        {
            inputs[keysToHit[2]].Add(input);
        }
        else if (Input.GetKeyDown(keysToHit[3]))
        {
            inputs[keysToHit[3]].Add(input);
        }
        else if (Input.GetKeyDown(keysToHit[4]))
        {
            inputs[keysToHit[4]].Add(input);
        }
        else if (Input.GetKeyDown(keysToHit[5]))
        {
            inputs[keysToHit[5]].Add(input);
        }
        else
        {
            // This branch lowers correctNotes and HitTheWrongKey lowers it again, so a key outside
            // the lanes costs 2 notes (20 points).
            streak = 0;
            correctNotes--;
            HitTheWrongKey();
            streakText.gameObject.SetActive(false);
        }
        // Checks the scores after every key press, not on a timer.
        CheckScore();
    }

    void CheckScore()
    {
        // With no notes active, the press is penalised and the pending presses on all lanes are
        // dropped.
        if (noteObjects.Count == 0)
        {
            HitTheWrongKey();
            inputs[keysToHit[0]].Clear();
            inputs[keysToHit[1]].Clear();
            inputs[keysToHit[2]].Clear();
            inputs[keysToHit[3]].Clear();
            inputs[keysToHit[4]].Clear();
            inputs[keysToHit[5]].Clear();
        }
        else
        {
            foreach (GameObject note in noteObjects)
            {
                noteToHit = note.GetComponent<PianoNote>();

                // Each pending press on the note's lane is consumed. It is a hit inside [InputTime
                // - inputOffset, InputTime + inputOffsetPast], otherwise a miss. For example,
                // InputTime 10 with inputOffset 0.2 accepts 9.8 to 10.3. The x-- keeps the index
                // on the element that shifted into the removed slot.
                for (int x = 0; x < inputs[noteToHit.correctKey].Count; x++)
                {
                    if (inputs[noteToHit.correctKey][x] <= noteToHit.InputTime + inputOffsetPast &&
                    inputs[noteToHit.correctKey][x] >= noteToHit.InputTime - inputOffset)
                    {
                        noteToHit.NoteWasHit();

                        // noteToHit must be set before this call, because the grading reads its
                        // InputTime.
                        CheckDifferentiatedInputs(inputs[noteToHit.correctKey][x], noteToHit.key);

                        inputs[noteToHit.correctKey].Remove(inputs[noteToHit.correctKey][x]);
                        x--;
                        streak++;
                        correctNotes++;
                        health++;
                    }
                    else
                    {
                        HitTheWrongKey();
                        inputs[noteToHit.correctKey].Remove(inputs[noteToHit.correctKey][x]);
                        x--;
                    }
                }
            }
        }




    }

    /// <summary>
    /// Shared penalty: it resets the streak, removes one correct note and 2 health, hides the
    /// streak label and plays the sound. It then checks for failure.
    /// </summary>
    void HitTheWrongKey()
    {
        streak = 0;
        correctNotes--;
        health-=2;

        streakText.gameObject.SetActive(false);
        
        SoundEffectsManager.Singleton.PlayWrongKeySound();
        FailStateCheck();
    }

    void FailStateCheck()
    {
        if(health == 0)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("FailState");
        }
    }

    /// <summary>
    /// Grades by distance from noteToHit.InputTime and checks the narrowest window first: within
    /// 0.1 s gives playGreat, 0.3 s playGood, and poorTime playPoor, which also breaks the streak.
    /// A press 0.15 s late plays playGood.
    /// </summary>
    void CheckDifferentiatedInputs(float input, int noteNumber)
    {
        if (input > noteToHit.InputTime - perfectTime &&
                                input < noteToHit.InputTime + perfectTime)
        {
            holders[noteNumber].SetTrigger("playGreat");
        }
        else if (input > noteToHit.InputTime - goodTime &&
                                input < noteToHit.InputTime + goodTime)
        {
            holders[noteNumber].SetTrigger("playGood");
        }
        else if (input > noteToHit.InputTime - poorTime &&
                        input < noteToHit.InputTime + poorTime)
        {
            holders[noteNumber].SetTrigger("playPoor");
            streak = 0;
            streakText.gameObject.SetActive(false);
        }

        // The streak label appears only from 5 hits in a row.
        if(streak >= 5)
        {
            streakText.gameObject.SetActive(true);
            streakText.text = ""+streak;
        }

    }

    /// <summary>
    /// Koreographer event callback. An int payload from 0 to 5 picks one lane, and a two-digit
    /// payload such as 24 spawns lanes 2 and 4 together. With no payload, Random.Range(0, 6) picks
    /// a lane from 0 to 5.
    /// </summary>
    void SpawnNote(KoreographyEvent ke)
    {

        if (ke.HasIntPayload())
        {
            notePlacement = ke.GetIntValue();
            spawned1 = true;
        }
        else
        {
            notePlacement = Random.Range(0, 6);
            spawned1 = true;
        }

        var doubleKey = false;

        var key = new List<int> { 0, 1, 2, 3, 4, 5 };

        // Any value outside 0 to 5 is treated as a two-lane code.
        if (!key.Contains(notePlacement))
        {
            doubleKey = true;
            spawned2 = true;
        }

        if (doubleKey == false)
        {
            // Activates the first inactive pooled note on that lane, then stops searching.
            foreach (GameObject note in notesPool)
            {
                if (!note.activeInHierarchy)
                {
                    if (note.GetComponent<PianoNote>().key == notePlacement && spawned1 == true)
                    {
                        spawned1 = false;
                        note.SetActive(true);
                        note.GetComponent<PianoNote>().OnMove();
                        break;
                    }
                }
            }
        }
        else
        {

            // For payload 24, key1 is 2 and key2 is 4. The spawned flags let each lane take only
            // one note while the loop scans the whole pool.
            var num1 = notePlacement.ToString();
            var key1 = int.Parse(num1.Substring(0, 1));
            var key2 = int.Parse(num1.Substring(1, 1));

            foreach (GameObject note in notesPool)
            {
                if (!note.activeInHierarchy)
                {
                    if (note.GetComponent<PianoNote>().key == key1 && spawned1 == true)
                    {
                        spawned1 = false;
                        note.SetActive(true);
                        note.GetComponent<PianoNote>().OnMove();
                    }
                    if (note.GetComponent<PianoNote>().key == key2 && spawned2 == true)
                    {
                        spawned2 = false;
                        note.SetActive(true);
                        note.GetComponent<PianoNote>().OnMove();
                    }
                }
            }

        }




    }



}
