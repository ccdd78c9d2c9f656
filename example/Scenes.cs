using System;
using System.Collections.Generic;
using SonicBloom.Koreo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity editor's part: builds each scene's objects with the values a designer sets in
/// the inspector, named so that the trace reads plainly.
/// </summary>
public static class Scenes
{
    public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>
    {
        ["MainMenu"] = MainMenu,
        ["Intro"] = Intro,
        ["tutorial"] = Tutorial,
        ["Level1"] = Level1,
        ["feedbackPrototype"] = FeedbackPrototype,
        ["3DPrototype"] = Prototype3D,
        ["FailState"] = () => { },
    };

    /// <summary>The main menu's buttons by the level that each starts.</summary>
    public static readonly Dictionary<int, MenuButton> Buttons = new Dictionary<int, MenuButton>();

    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        return gameObject.AddComponent<T>();
    }

    static void MainMenu()
    {
        Add<OverworldManager>("OverworldManager");
        foreach (var level in new[] { 0, 1, 2, 3, -1 })
        {
            Buttons[level] = Add<MenuButton>("Button" + level);
            Buttons[level].gameObject.AddComponent<AudioSource>();
        }
    }

    static void Intro()
    {
        Add<OverworldManager>("OverworldManager");
        var canvas = Add<Canvas>("Canvas").transform;
        Add<Image>("Vignette", canvas);
        Add<Text>("Title", canvas);
        Add<Text>("Description", canvas);
        Add<Text>("Continue", canvas).gameObject.SetActive(false);
        var camera = Add<Camera>("MainCamera");
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<Vignetting>();
        var intro = Add<IntroScript>("IntroScript");
        intro.gameObject.AddComponent<Animator>();
        intro.loading = Add<RectTransform>("Loading");
        intro.loading.gameObject.SetActive(false);
    }

    /// <summary>What every level scene holds. A note is due distance / speed = 2 s after it appears.</summary>
    static GameManager Level()
    {
        Add<OverworldManager>("OverworldManager");
        var koreographer = Add<Koreographer>("Koreographer");
        var holders = new GameObject("Holders") { tag = "holders" };
        var dissolve = new GameObject("Dissolve");
        var spawnPoints = new GameObject[6];
        for (int lane = 0; lane < 6; lane++)
        {
            var holder = Add<SpriteRenderer>("Holder" + lane, holders.transform);
            Add<Animator>("Lane" + lane, holder.transform);
            var note = Add<PianoNote>("Note" + lane);
            note.key = lane;
            note.dissolvePart = dissolve;
            note.gameObject.AddComponent<SpriteRenderer>();
            note.transform.position = new Vector3(lane, 6, 0);
            note.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            new GameObject("End" + lane).transform.parent = note.transform;
            note.transform.GetChild(0).position = new Vector3(lane, 0, 0);
            spawnPoints[lane] = note.gameObject;
        }

        var gm = Add<GameManager>("GameManager");
        gm.speed = 3;
        gm.distance = 6;
        gm.inputOffset = 0.5f;
        gm.spawnPoints = spawnPoints;
        gm.scoreText = Add<Text>("Score");
        gm.streakText = Add<Text>("Streak");
        gm.streakText.gameObject.SetActive(false);
        gm.ending = Add<Image>("Ending");
        gm.ending.gameObject.SetActive(false);
        var music = gm.gameObject.AddComponent<AudioSource>();
        music.clip = new AudioClip("Song", 44100);
        music.Play();
        koreographer.musicSource = music;

        var sounds = Add<SoundEffectsManager>("SoundEffectsManager");
        sounds.gameObject.AddComponent<AudioSource>();
        sounds.lightsOut = Add<AudioSource>("LightsOutSound");
        sounds.lightsIn = Add<AudioSource>("LightsInSound");

        var camera = Add<Camera>("MainCamera").gameObject;
        camera.tag = "MainCamera";
        camera.AddComponent<GlitchEffect>().enabled = false;
        camera.AddComponent<ColorEffect>().enabled = false;
        camera.AddComponent<DisplaceEffect>().enabled = false;
        camera.AddComponent<FlipEffectTest>().enabled = false;
        Add<InputFeedback>("InputFeedback");
        return gm;
    }

    static void Tutorial()
    {
        Level();
        var lights = Add<TutorialHorrorEffects>("TutorialHorrorEffects");
        lights.lightsOut = new GameObject("LightsOut");
        lights.lightsOut.SetActive(false);
        lights.lightsIn = new GameObject("LightsIn");
        lights.lightsIn.SetActive(false);
    }

    static void Level1()
    {
        Level();
        var effects = Add<ScoreRelatedEffects>("Theater");
        effects.gameObject.AddComponent<SpriteRenderer>();
        effects.gameObject.AddComponent<AudioSource>();
        effects.monsterGirl = Add<SpriteRenderer>("MonsterGirl").gameObject;
        effects.monsterGirl.SetActive(false);
        effects.monsterGirl1 = Add<SpriteRenderer>("MonsterGirl1").gameObject;
        effects.monsterGirl1.GetComponent<SpriteRenderer>().enabled = false;
    }

    static void FeedbackPrototype()
    {
        Level();
        var horror = Add<HorrorEffects>("Theater");
        horror.gameObject.AddComponent<SpriteRenderer>();
        horror.gameObject.AddComponent<AudioSource>();
        horror.MonsterGirl = Add<SpriteRenderer>("MonsterGirl").gameObject;
        horror.MonsterGirl.SetActive(false);
        horror.darkTheater = Add<SpriteRenderer>("DarkTheater").gameObject;
    }

    static void Prototype3D()
    {
        var gm = Level();
        var sanity = Add<SanityManager>("SanityManager");
        sanity.sanitySlider = Add<Slider>("SanitySlider");
        sanity.cam = Camera.main;
        sanity.increaseAmount = 0.1f;
        sanity.decreaseAmount = 0.2f;
        sanity.gameManager = gm.gameObject;
        var glitch = Camera.main.gameObject.AddComponent<GlitchControl>();
        glitch.colorInt = 1f;
        glitch.dispInt = 0.5f;
    }
}
