/*
 * Drives the menu, intro and controller input through Program.Play and Program.Run, checking the
 * trace and the OverworldManager that carries the chosen level's settings across scene loads.
 * Instance is compared by reference before and after loads to show which copy is kept.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuClickStartsItsLevelWithOneOverworldManagerKept()
    {
        Program.Play("MainMenu", new string[0]);
        var kept = OverworldManager.Instance;

        Program.Run(new[] { "3.00 click 1" });
        Assert.Contains("3.00 Button1: play", Engine.Trace);
        Assert.Contains("3.00 SceneManager: loaded Level1", Engine.Trace);
        Assert.Same(kept, OverworldManager.Instance);
        Assert.Same(kept, Object.FindObjectOfType<OverworldManager>());
        Assert.Equal(1, kept.level);
        Assert.Equal("Koreographer Assets/Level1Koreography", kept.nameOfPath);
        Assert.Equal(10, kept.sceneHealth);

        // Back in the menu, its own copy replaces the kept one, is kept in turn, and its next click
        // still starts its level.
        Program.Run(new[] { "6.00 Return" });
        var menuCopy = OverworldManager.Instance;
        Assert.NotSame(kept, menuCopy);
        // The replaced copy's object is destroyed, so it is expected to compare equal to null.
        Assert.True(kept.gameObject == null);
        Program.Run(new[] { "9.00 click 2" });
        Assert.Contains("9.00 SceneManager: loaded feedbackPrototype", Engine.Trace);
        Assert.Same(menuCopy, OverworldManager.Instance);
        Assert.Equal(2, menuCopy.level);

        // Play starts the menu afresh; button -1 quits, and a frame count of 30, which is 0.5 s at
        // 60 frames per second, shows that no frame runs after the quit.
        Program.Play("MainMenu", new[] { "0.50 click -1" });
        Assert.Contains("0.50 Application: quit", Engine.Trace);
        Assert.Equal(30, Engine.Frame);
    }

    [Fact]
    public void IntroLeadsIntoTheTutorial()
    {
        Program.Play("MainMenu", new[] { "0.50 click 0", "1.00 Space", "3.50 Space" });

        var trace = Engine.Trace;
        Assert.Contains("0.50 SceneManager: loaded Intro", trace);
        Assert.Contains("0.52 Title: text REHEARSAL", trace);
        Assert.Contains(trace, line => line.StartsWith("0.52 Description: text Almost time"));
        // The key at 1 s comes before the continue text and is not taken.
        Assert.DoesNotContain(trace, line => line.StartsWith("1.00"));
        // Continue shows at 2 s and hides at 3 s, yet the Space at 3.5 s is still taken, ending
        // the intro into the tutorial with level 0, its track event and 20 health.
        Assert.Contains("2.00 Continue: shown", trace);
        Assert.Contains("3.00 Continue: hidden", trace);
        Assert.Contains("3.50 MainCamera: Vignetting disabled", trace);
        Assert.Contains("3.50 Loading: shown", trace);
        Assert.Contains("3.50 SceneManager: loaded tutorial", trace);
        Assert.Equal(0, OverworldManager.Instance.level);
        Assert.Equal("TutorialLevelTrack", OverworldManager.Instance.nameOfKoreoEvent);
        Assert.Equal(20, OverworldManager.Instance.sceneHealth);
    }

    [Fact]
    public void IntroWithTheMenuLevelReturnsToTheMenuOnAnyKey()
    {
        Program.Play("MainMenu", new string[0]);
        // Loading Intro without a click keeps the menu's level setting, so no title text appears
        // and any key goes back to the menu.
        SceneManager.LoadScene("Intro");
        Program.Run(new[] { "3.00 A" });

        Assert.DoesNotContain(Engine.Trace, line => line.Contains("Title"));
        Assert.Contains("3.00 SceneManager: loaded MainMenu", Engine.Trace);
    }

    [Fact]
    public void ControllerLanesAreWASDFSpace()
    {
        Program.Play("Level1", new string[0]);
        Engine.LoadScene("Level1");
        // With the controller flag on, W, S and Space hold lanes 0, 2 and 5, each hiding its
        // holder on the same frame.
        GameManager.Instance.isController = true;
        Program.Run(new[] { "3.00 down W", "3.00 down S", "3.00 down Space" });

        Assert.Contains("3.00 Holder0: SpriteRenderer disabled", Engine.Trace);
        Assert.Contains("3.00 Holder2: SpriteRenderer disabled", Engine.Trace);
        Assert.Contains("3.00 Holder5: SpriteRenderer disabled", Engine.Trace);
    }
}
