/*
 * Builds an IndianTent scene at a chosen difficulty: four level objects, each with n holes and n
 * pieces from the game's arrays, where each piece holds n shape children under an ObjectSequence.
 * After the first frame the test uses whichever level the game activated. Hole names give the
 * shape each takes, rotated by 3 so holes do not line up with pieces, and Hole finds a piece's
 * hole from its shown shape. The theory runs easy with 6 parts and difficulty 1 with 8.
 */
using System;
using System.Linq;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class IndianTentTest : GameTest
{
    IndianTent game;
    GameObject[] holes, pieces;

    // Builds all four levels; a hole's name is the shape index it takes.
    void Build(int difficulty)
    {
        DificultyLevel.SelectedDifficulty = difficulty;
        game = Obj("SCRIPT").AddComponent<IndianTent>();
        GameObject[][] bigs = { game.bigPartLvl1, game.bigPartLvl2, game.bigPartLvl3, game.bigPartLvl4 };
        GameObject[][] smalls = { game.smallPartLvl1, game.smallPartLvl2, game.smallPartLvl3, game.smallPartLvl4 };
        for (int l = 0; l < 4; l++)
        {
            game.lvls[l] = Obj("lvl" + l);
            int n = bigs[l].Length;
            for (int j = 0; j < n; j++)
            {
                // With n = 6, hole 0 is named "3" and hole 3 is named "0".
                bigs[l][j] = Button(((j + 3) % n).ToString(), new Vector3(-7 + 2 * j, 2, 0), game.lvls[l]);
                bigs[l][j].AddComponent<SpriteRenderer>();
                smalls[l][j] = Button("piece" + j, new Vector3(-7 + 2 * j, -2, 0), game.lvls[l]);
                // One child per possible shape, added before the ObjectSequence.
                for (int c = 0; c < n; c++) Obj("shape" + c, default, smalls[l][j]).AddComponent<SpriteRenderer>();
                smalls[l][j].AddComponent<ObjectSequence>();
            }
            game.lvls[l].SetActive(false);
        }
        game.effPos = Obj("effPos");
        game.lifeHUD = Lifes(2);
        game.finalEffect = Obj("final", default, Prefabs);
        game.clickEffect = Obj("click", default, Prefabs);
        EngineHost.Frame();
        // All levels start inactive; the one the game turned on in the first frame is the one
        // played.
        int lvl = Array.FindIndex(game.lvls, g => g.activeSelf);
        holes = bigs[lvl];
        pieces = smalls[lvl];
    }

    /// <summary>
    /// offset moves to another shape's hole modulo the count; shape 5 with offset 1 of 6 gives hole
    /// "0".
    /// </summary>
    GameObject Hole(GameObject piece, int offset = 0) =>
        holes.First(h => h.name == ((piece.GetComponent<ObjectSequence>().CurrentChildIndex + offset) % holes.Length).ToString());

    [Theory]
    [InlineData(0, 6)]
    [InlineData(1, 8)]
    public void FittingEveryPieceInItsShapesHoleWins(int difficulty, int parts)
    {
        Build(difficulty);
        Assert.Equal(parts, holes.Length);
        // Every piece shows a different shape, so each hole takes exactly one piece.
        Assert.Equal(parts, pieces.Select(p => p.GetComponent<ObjectSequence>().CurrentChildIndex).Distinct().Count());
        foreach (GameObject piece in pieces)
        {
            GameObject hole = Hole(piece);
            Assert.Equal(0f, hole.GetComponent<SpriteRenderer>().color.a);
            Click(piece);
            Click(hole);
            Assert.False(piece.activeSelf);
            Assert.Equal(1f, hole.GetComponent<SpriteRenderer>().color.a);
        }
        Assert.True(RunToEnd(2f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void AWrongHoleCostsALifeStaysRefusedForThatPieceAndTheLastLoses()
    {
        Build(DificultyLevel.EASY);
        GameObject piece = pieces[0];
        Click(piece);
        Click(pieces[1]);
        // Clicking a second piece selects it, and its shown shape gets full alpha.
        Assert.Equal(1f, pieces[1].GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color.a);
        Click(Hole(piece, 1));
        Assert.Equal(1, Lives(game.lifeHUD));
        // A second click on the same hole leaves the life count at 1; a different hole then takes
        // the last life.
        Click(Hole(piece, 1));
        Assert.Equal(1, Lives(game.lifeHUD));
        Assert.Null(Result);
        Click(Hole(piece, 2));
        Assert.Equal(0, Result);
    }
}
