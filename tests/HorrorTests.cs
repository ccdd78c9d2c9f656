/*
 * Plays scenes with scripted key events and checks the horror feedback in the engine trace, whose
 * lines read as time, object and change. ScoreFor sets the correct-note count directly, and each
 * change shows on the next frame: after RunTo(2.1) stops at frame 126, frame 127 prints as 2.12.
 */
using UnityEngine;
using Xunit;

public class HorrorTests
{
    [Fact]
    public void HeldLaneKeyHidesItsHolder()
    {
        Program.Play("Level1", new[] { "1.00 down J", "1.50 up J" });

        Assert.Contains("1.00 Holder3: SpriteRenderer disabled", Engine.Trace);
        Assert.Contains("1.50 Holder3: SpriteRenderer enabled", Engine.Trace);
    }

    /// <summary>
    /// Sets the count the effects read, then steps frames until the given time.
    /// </summary>
    static void ScoreFor(int correctNotes, double seconds)
    {
        GameManager.Instance.correctNotes = correctNotes;
        Clock.RunTo(seconds);
    }

    [Fact]
    public void HorrorEffectsFollowTheScoreAndJumpScareOnce()
    {
        Program.Play("feedbackPrototype", new string[0]);
        var glitch = Camera.main.GetComponent<GlitchEffect>();

        // The counts 3, 21, 36, 40 and 50 each land in another band: the theater dims to alpha
        // 0.9, the glitch starts, the scare plays at intensity 0.8, it stops at 0.2, and at 50
        // both the theater and the camera go back to normal.
        ScoreFor(3, 2.1);
        Assert.Contains("2.02 Theater: color (1, 1, 1, 0.9)", Engine.Trace);
        ScoreFor(21, 2.2);
        Assert.Contains("2.12 MainCamera: GlitchEffect enabled", Engine.Trace);
        ScoreFor(36, 2.3);
        Assert.Contains("2.22 Theater: play", Engine.Trace);
        Assert.Contains("2.22 MonsterGirl: SpriteRenderer enabled", Engine.Trace);
        Assert.Contains("2.22 DarkTheater: SpriteRenderer disabled", Engine.Trace);
        Assert.Equal(0.8f, glitch.intensity);
        ScoreFor(40, 2.4);
        Assert.Contains("2.32 Theater: stop", Engine.Trace);
        Assert.Equal(0.2f, glitch.intensity);
        ScoreFor(50, 2.5);
        Assert.Contains("2.42 Theater: color (1, 1, 1, 1)", Engine.Trace);
        Assert.Contains("2.42 MainCamera: GlitchEffect disabled", Engine.Trace);

        // Run continues the same scene: only the A at 8 s brings the jump scare, hidden again 0.75
        // s later, and the A at 9 s does not repeat it.
        Program.Run(new[] { "7.00 A", "8.00 A", "9.00 A" });
        Assert.DoesNotContain("7.00 MonsterGirl: shown", Engine.Trace);
        Assert.Contains("8.00 MonsterGirl: shown", Engine.Trace);
        Assert.Contains("8.00 Theater: hidden", Engine.Trace);
        Assert.Contains("8.75 MonsterGirl: hidden", Engine.Trace);
        Assert.Contains("8.75 Theater: shown", Engine.Trace);
        Assert.DoesNotContain("9.00 MonsterGirl: shown", Engine.Trace);
    }

    [Fact]
    public void ScoreRelatedEffectsBandsAndTimedScares()
    {
        Program.Play("Level1", new string[0]);
        var glitch = Camera.main.GetComponent<GlitchEffect>();

        ScoreFor(36, 2.1);
        Assert.Contains("2.02 Theater: play", Engine.Trace);
        Assert.Equal(0.9f, glitch.intensity);
        ScoreFor(40, 2.2);
        Assert.Contains("2.12 Theater: stop", Engine.Trace);
        // Zeroing the count leaves the fixed-time scares to check: MonsterGirl1 with the glitch
        // for 1.5 s from 48.78, and MonsterGirl for 3 s from 82.53.
        ScoreFor(0, 3);

        Clock.RunTo(86);
        var trace = Engine.Trace;
        Assert.Contains("48.78 MonsterGirl1: SpriteRenderer enabled", trace);
        Assert.Contains("48.78 MainCamera: GlitchEffect enabled", trace);
        Assert.Contains("50.28 MonsterGirl1: SpriteRenderer disabled", trace);
        Assert.Contains("50.28 MainCamera: GlitchEffect disabled", trace);
        Assert.Contains("82.53 MonsterGirl: shown", trace);
        Assert.Contains("82.53 Theater: play", trace);
        Assert.Contains("85.53 MonsterGirl: hidden", trace);
    }

    [Fact]
    public void TutorialLightsGoOutAndComeBackWithoutScore()
    {
        Program.Play("tutorial", new string[0]);
        // Lights go out at 70.02 and return 17.5 s later, when the score text is hidden too.
        Clock.RunTo(88);

        var trace = Engine.Trace;
        Assert.Contains("70.02 LightsOut: shown", trace);
        Assert.Contains("70.02 LightsOutSound: play", trace);
        Assert.Contains("87.52 LightsIn: shown", trace);
        Assert.Contains("87.52 LightsInSound: play", trace);
        Assert.Contains("87.52 Score: hidden", trace);
    }
}
