/*
 * Plays ConnectGame by clicking six column buttons and reads the board back from where the dropped
 * candies landed. Heights counts the non-kinematic candy bodies in each column, which leaves out
 * the kinematic prefabs made by Candy. Drop clicks a column and waits 3.8 s for the computer's
 * reply. Random.InitState fixes the computer's choices so each run repeats the same moves. The
 * asserts expect five rows, so a full grid holds 30 candies.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConnectGameTest : GameTest
{
    const string Child = "candy_aiu", Computer = "candy_com";
    readonly GameObject[] cols = new GameObject[6];

    public ConnectGameTest()
    {
        ConnectGame game = Obj("SCRIPT").AddComponent<ConnectGame>();
        // Column i is centred at x -4.575 + 1.83 i, which runs from -4.575 to 4.575.
        for (int i = 0; i < 6; i++) game.selectZone[i] = cols[i] = Button("col" + i, new Vector3(-4.575f + 1.83f * i, 0, 0), null, 1.5f);
        game.playerCandy = Candy(Child);
        game.computerCandy = Candy(Computer);
        game.effect = Obj("effect", default, Prefabs);
        game.bg = game.goodFX = game.badFX = game.clickFX = Clip();
        EngineHost.Frame();
    }

    GameObject Candy(string name)
    {
        GameObject candy = Obj(name, default, Prefabs);
        candy.AddComponent<_2dxFX_Negative>();
        candy.AddComponent<Rigidbody2D>().isKinematic = true;
        return candy;
    }

    /// <summary>The dropped candies of a side (both when null) in each column, read from where they fell.</summary>
    static int[] Heights(string who = null)
    {
        int[] h = new int[6];
        foreach (Rigidbody2D b in UnityEngine.Object.FindObjectsOfType<Rigidbody2D>())
            if (!b.isKinematic && b.name.StartsWith(who ?? "candy_")) h[Mathf.RoundToInt((b.transform.position.x + 4.575f) / 1.83f)]++;
        return h;
    }

    /// <summary>The child drops a candy and waits out the computer's answer.</summary>
    void Drop(int col) { Click(cols[col]); EngineHost.Run(3.8f); }

    /// <summary>
    /// The column with the fewest candies, taking the leftmost on ties.
    /// </summary>
    int Lowest() { int[] h = Heights(); return Array.IndexOf(h, h.Min()); }

    [Fact]
    public void FourOfTheChildsCandiesInAColumnWin()
    {
        UnityEngine.Random.InitState(0);
        for (int i = 0; i < 4; i++) Drop(0);
        Assert.Equal(4, Heights(Child)[0]);
        // The computer answered each of the first three drops; the fourth drop won before it could
        // answer.
        Assert.Equal(3, Heights(Computer).Sum());
        Assert.True(RunToEnd(3f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void FourOfTheComputersCandiesLoseAndAClickOnItsTurnChangesNothing()
    {
        UnityEngine.Random.InitState(9);
        Click(cols[0]);
        EngineHost.Run(0.5f);
        // This click comes during the computer's turn and is ignored.
        Click(cols[3]);
        EngineHost.Run(3.3f);
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, Heights(Child));
        Assert.Equal(1, Heights(Computer).Sum());
        while (Result == null && Heights().Sum() < 30) Drop(Lowest());
        Assert.True(RunToEnd(3f));
        Assert.Equal(0, Result);
        // The loss came before the grid filled.
        Assert.True(Heights().Sum() < 30);
    }

    [Fact]
    public void AFullColumnRefusesTheDropAndAFullGridLosesOnceThoughItsLastDropMakesALine()
    {
        UnityEngine.Random.InitState(32);
        bool refused = false;
        while (Result == null && Heights().Sum() < 30)
        {
            int full = Array.IndexOf(Heights(), 5);
            // Only tried while at least two cells are free, so the refused click is never the last
            // move.
            if (full >= 0 && Heights().Sum() < 29)
            {
                int[] before = Heights();
                Click(cols[full]);
                EngineHost.Run(0.5f);
                Assert.Equal(before, Heights());
                refused = true;
            }
            Drop(Lowest());
        }
        Assert.True(refused);
        // The grid ends full, with five candies in every column.
        Assert.Equal(new[] { 5, 5, 5, 5, 5, 5 }, Heights());
        Assert.True(RunToEnd(3f));
        Assert.Equal(0, Result);
        EngineHost.Run(2f);
        // Only one end is reported, even though the last drop made a line.
        Assert.Equal(1, Ends);
    }
}
