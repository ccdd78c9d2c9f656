using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
}
