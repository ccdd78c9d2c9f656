using System;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the loaded scene's frames up to a time, for tests that change state between runs.</summary>
static class Clock
{
    public static void RunTo(double seconds)
    {
        while (Engine.Frame < Math.Round(seconds * 60))
            Engine.RunFrame();
    }
}

public class LevelTests
{
    [Fact]
    public void PlayingALevelGradesScoresAndCostsMisses()
    {
        Program.Play("Level1", new[] { "4.60 S", "6.50 D", "8.20 F", "10.00 G" });

        var trace = Engine.Trace;
        Assert.Contains("3.00 Note0(Clone): shown", trace);
        Assert.Contains("4.60 Lane0: trigger playPoor", trace);
        Assert.Contains("6.50 Lane1: trigger playGreat", trace);
        Assert.Contains("8.20 Lane2: trigger playGood", trace);
        Assert.Contains("8.20 Score: text 30", trace);
        Assert.Contains("9.80 Lane3: trigger playMiss", trace);
        Assert.Contains("10.00 SoundEffectsManager: play", trace);
        Assert.Contains("10.00 Score: text 10", trace);
    }

    [Fact]
    public void StreakShowsAfterFiveHitsInARow()
    {
        Program.Play("Level1", new[] { "5.00 S", "6.50 D", "8.00 F", "9.50 J", "11.00 D", "11.03 J" });

        Assert.DoesNotContain(Engine.Trace, line => line.StartsWith("11.00 Streak"));
        Assert.Contains("11.03 Streak: shown", Engine.Trace);
        Assert.Contains("11.03 Streak: text 5", Engine.Trace);
    }

    [Fact]
    public void PressesBufferedInALaneAreAllJudgedInTurn()
    {
        // Two D presses before any lane 1 note are both judged when it comes, so the on-time one hits.
        Program.Play("Level1", new[] { "4.00 D", "4.10 D", "5.00 S", "6.50 D" });

        Assert.Contains("5.00 Score: text -10", Engine.Trace);
        Assert.Contains("6.50 Lane1: trigger playGreat", Engine.Trace);
    }

    [Fact]
    public void ChartSpawnsTwoLanesAtOnceAndARandomLaneWithoutPayload()
    {
        Program.Play("Level1", new string[0]);
        Clock.RunTo(12.1);

        // Payload 13 at 9 s: lanes 1 and 3; no payload at 12 s.
        Assert.Contains("9.00 Note1(Clone): shown", Engine.Trace);
        Assert.Contains("9.00 Note3(Clone): shown", Engine.Trace);
        Assert.Contains(Engine.Trace, line => line.StartsWith("12.00 Note") && line.EndsWith("(Clone): shown"));
    }

    [Fact]
    public void HealthAtZeroLoadsTheFailState()
    {
        // Level1 starts with 10 health; a lane key with no note due costs 2.
        Program.Play("Level1", new[] { "0.50 S", "0.60 S", "0.70 S", "0.80 S", "0.90 S" });

        Assert.DoesNotContain(Engine.Trace, line => line.StartsWith("0.80 SceneManager"));
        Assert.Contains("0.90 SceneManager: loaded FailState", Engine.Trace);
    }

    [Fact]
    public void EndingShowsAfterTheSongAndReturnGoesBackToTheMenu()
    {
        Program.Play("Level1", new[] { "97.50 Return" });

        Assert.Contains("97.03 Ending: shown", Engine.Trace);
        Assert.DoesNotContain(Engine.Trace, line => line.StartsWith("96.") && line.EndsWith("Ending: shown"));
        Assert.Contains("97.50 SceneManager: loaded MainMenu", Engine.Trace);
        Assert.Equal(-1, OverworldManager.Instance.level);
    }
}
