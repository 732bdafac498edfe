/*
 * Checks Randomizer's draw modes with Unity's random generator seeded for repeatable runs. A pool
 * gives each value in its range once, then either starts over or throws when told not to.
 * Independent draws can repeat, and the SemiRandom rule never gives the same value twice in a row
 * while recording the last value drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using Xunit;

public class RandomizerTest
{
    [Fact]
    public void APoolGivesEveryValueOnceThenStartsOverOrThrows()
    {
        UnityEngine.Random.InitState(3);
        Randomizer pool = new Randomizer(2, 6);
        // Five draws over 2 to 6 give each value exactly once.
        Assert.Equal(new[] { 2, 3, 4, 5, 6 }, Enumerable.Range(0, 5).Select(i => pool.getRandom()).OrderBy(v => v));
        // The sixth draw is still in range, so the pool started over.
        Assert.InRange(pool.getRandom(), 2, 6);
        Randomizer once = new Randomizer(0, 3, false);
        HashSet<int> seen = new HashSet<int>(Enumerable.Range(0, 4).Select(i => once.getRandom(false)));
        Assert.Equal(4, seen.Count);
        // With the flag false, a fifth draw over 0 to 3 throws once all four values are used.
        Assert.Throws<InvalidOperationException>(() => once.getRandom(false));
    }

    [Fact]
    public void IndependentDrawsRepeatAndSemiRandomNeverGivesTheSameValueTwiceInARow()
    {
        UnityEngine.Random.InitState(3);
        Randomizer independent = new Randomizer(0, 2, true);
        int[] draws = Enumerable.Range(0, 60).Select(i => independent.getRandom()).ToArray();
        Assert.Equal(3, draws.Distinct().Count());
        // Among 60 draws over 0 to 2, at least one value repeats immediately.
        Assert.Contains(draws.Zip(draws.Skip(1)), p => p.First == p.Second);
        Randomizer semi = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 2);
        int last = semi.getRandom(false);
        for (int i = 0; i < 200; i++)
        {
            int next = semi.getRandom(false);
            Assert.NotEqual(last, next);
            // getLastBlock holds the value just drawn.
            Assert.Equal(next, semi.randomRule.getLastBlock());
            last = next;
        }
    }
}
