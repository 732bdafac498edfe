/*
 * Drives the PalmTrees game on a five-by-five grid. Each column gets cell buttons with a tree
 * object on each cell, a five-step number sequence and a check button, and the game also gets two
 * voice clip sets, a replay button, an outlined palm tree tool and two lives. Listen finds which
 * clip in each set is playing: the first gives the asked column, and the second gives the count.
 * The tests then pick the tool, plant in a column, inspect the number shown and the grown trees,
 * and press check. Winning takes five rounds on five distinct columns. Misuse is refused or costs
 * a life.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PalmTreesTest : GameTest
{
    readonly PalmTrees game;
    readonly GameObject[][] cells, trees;

    public PalmTreesTest()
    {
        game = Obj("SCRIPT").AddComponent<PalmTrees>();
        // These arrays hold the game's own column arrays, so writing cells[c][r] or trees[c][r]
        // fills the game's fields.
        cells = new[] { game.col0, game.col1, game.col2, game.col3, game.col4 };
        trees = new[] { game.treeCol0, game.treeCol1, game.treeCol2, game.treeCol3, game.treeCol4 };
        string[] colours = { "roz", "verde", "orange", "blue", "red" };
        for (int c = 0; c < 5; c++)
        {
            // Column x positions come out as -6, -3, 0, 3 and 6.
            float x = -6 + 3 * c;
            game.numbers[c] = Sequence("number" + c, 5, new Vector3(x, 4, 0)).gameObject;
            game.checkBtns[c] = Button("check" + c, new Vector3(x, -4.2f, 0));
            for (int r = 0; r < 5; r++)
            {
                // Row y positions step down by 1.3 from 2.5: 2.5, 1.2, -0.1, -1.4 and -2.7.
                cells[c][r] = Button(colours[c] + r, new Vector3(x, 2.5f - 1.3f * r, 0));
                trees[c][r] = Obj("tree" + c + r, cells[c][r].transform.position);
            }
        }
        game.firstSound = Clips(5);
        game.secondSound = Clips(5, 0.7f);
        game.soundReplayBtn = Button("replay", new Vector3(-8, 4, 0));
        game.palmTreeBtn = Button("palmTree", new Vector3(-8, 0, 0));
        game.palmTreeBtn.AddComponent<_2dxFX_Outline>();
        game.lifeHUD = Lifes(2);
        game.dustEffect = Obj("dust", default, Prefabs);
        EngineHost.Frame();
    }

    static int Heard(AudioClip[] clips)
    {
        int k = -1;
        // Runs the engine for up to five seconds until some playing AudioSource holds one of the
        // clips. It returns that clip's index, which the lambda stores in k.
        Assert.True(EngineHost.RunUntil(() => (k = Array.FindIndex(clips,
            c => UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip == c))) >= 0, 5f));
        return k;
    }

    // Hears the column, then the count, and waits for the voice to end.
    (int col, int count) Listen()
    {
        // A second-set index of 2 gives a count of 3.
        int col = Heard(game.firstSound), count = Heard(game.secondSound) + 1;
        EngineHost.Run(0.8f);
        return (col, count);
    }

    /// <summary>
    /// The tests take an enabled outline as the sign that the tool was accepted.
    /// </summary>
    bool Outlined => game.palmTreeBtn.GetComponent<_2dxFX_Outline>().enabled;

    [Fact]
    public void PlantingTheAskedCountInTheAskedColumnFiveTimesWins()
    {
        var cols = new List<int>();
        for (int round = 0; round < 5; round++)
        {
            var (col, count) = Listen();
            Click(game.palmTreeBtn);
            Assert.True(Outlined);
            // For count 3 this plants rows 0 to 3 and then clicks row 3 again. The assertions
            // below then expect three grown trees, so the second click takes a tree away. For
            // count 5 no extra click is made.
            int planted = Math.Min(count + 1, 5);
            for (int r = 0; r < planted; r++) Click(cells[col][r]);
            if (planted > count) Click(cells[col][count]);
            EngineHost.Run(0.5f);
            // The column's number sequence shows index count - 1; for example, index 2 for three
            // trees.
            Assert.Equal((uint)(count - 1), game.numbers[col].GetComponent<ObjectSequence>().CurrentChildIndex);
            // A tree counts as grown once its x scale is above 0.1.
            Assert.Equal(count, trees[col].Count(t => t.transform.localScale.x > 0.1f));
            Click(game.checkBtns[col]);
            Assert.False(game.checkBtns[col].activeSelf);
            cols.Add(col);
        }
        // The five rounds must have asked five different columns.
        Assert.Equal(5, cols.Distinct().Count());
        Assert.True(RunToEnd(2f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void ToolBeforeThePromptsIsRefusedAndAnotherColumnOrAWrongCountCostsALife()
    {
        Click(game.palmTreeBtn);
        // Before any prompt has played, the tool click is refused.
        Assert.False(Outlined);
        var (col, count) = Listen();
        Click(game.palmTreeBtn);
        // The neighbouring column wraps around, so column 4 gives column 0.
        GameObject other = cells[(col + 1) % 5][0];
        Click(other);
        Assert.Equal(1, Lives(game.lifeHUD));
        Click(other);
        // A second click on the same wrong cell costs no further life, and it grows no tree there.
        Assert.Equal(1, Lives(game.lifeHUD));
        Assert.False(trees[(col + 1) % 5][0].activeSelf);
        // This plants count % 5 + 1 trees. That is count + 1 for counts 1 to 4 and one tree for
        // count 5, so the check is always wrong and takes the last life.
        for (int r = 0; r <= count % 5; r++) Click(cells[col][r]);
        Click(game.checkBtns[col]);
        Assert.Equal(0, Result);
    }
}
