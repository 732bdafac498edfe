/*
 * Builds a MahjongManager with two identical levels, each a MahjongLogic of four pieces in two
 * pairs, with a smiley particle prefab, a reload button, a shared two-life HUD and a background
 * clip, then plays by clicking. Picture halves the character index, so indices 2k and 2k + 1 show
 * one picture. MatchAPair finds the picture shown twice among the enabled pieces, clicks both and
 * waits 1.1 seconds for the smiley. The win test matches both pairs on each level; the other
 * checks selection, refused clicks and lives carried across levels.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MahjongTest : GameTest
{
    readonly MahjongManager manager;

    public MahjongTest()
    {
        manager = Obj("SCRIPT").AddComponent<MahjongManager>();
        GameObject smiley = Obj("smiley", default, Prefabs);
        smiley.AddComponent<ParticleSystem>();
        smiley.AddComponent<ParticleSystemCleaner>();
        manager.levels = new[] { Level(smiley), Level(smiley) };
        manager.lifeHUD = Lifes(2);
        manager.bg = Clip();
        EngineHost.Frame();
    }

    // Four pieces in two pairs (0 with 1, 2 with 3); piece 2 lies over a corner of piece 0.
    MahjongLogic Level(GameObject smiley)
    {
        MahjongLogic logic = Obj("level").AddComponent<MahjongLogic>();
        logic.smileyObjectPrefab = smiley;
        logic.reloadSoundBtn = Button("reload", new Vector3(7, 4, 0));
        Vector3[] at = { new Vector3(0, 0, 0), new Vector3(3, 0, 0), new Vector3(0.6f, 0.6f, -1), new Vector3(-3, 0, 0) };
        MahjongPiece[] pieces = at.Select(p => Button("piece", p, logic.gameObject).AddComponent<MahjongPiece>()).ToArray();
        for (int i = 0; i < 4; i++)
        {
            // i ^ 1 pairs piece 0 with 1 and 2 with 3.
            pieces[i].pair = pieces[i ^ 1];
            pieces[i].myCollider = pieces[i].GetComponent<BoxCollider2D>();
            // Colliders start off; after start piece 0 still has none, as piece 2 covers it.
            pieces[i].myCollider.enabled = false;
            pieces[i].effect = pieces[i].gameObject.AddComponent<_2dxFX_ColorRGB>();
            pieces[i].effect.enabled = false;
            pieces[i].character = Sequence("character", 0, at[i], pieces[i].gameObject);
        }
        pieces[0].covering.Add(pieces[2]);
        return logic;
    }

    MahjongPiece Piece(int i) => manager.levels[manager.currentLevel].allPieces[i];
    uint Picture(MahjongPiece p) => p.character.CurrentChildIndex / 2;

    /// <summary>Clicks two free pieces showing the same picture, and waits for the smiley.</summary>
    void MatchAPair()
    {
        MahjongPiece[] free = Object.FindObjectsOfType<MahjongPiece>().Where(p => p.myCollider.enabled).ToArray();
        // The first free piece whose picture appears exactly twice among the free ones.
        MahjongPiece a = free.First(p => free.Count(q => Picture(q) == Picture(p)) == 2);
        Click(a.gameObject);
        Click(free.First(q => q != a && Picture(q) == Picture(a)).gameObject);
        EngineHost.Run(1.1f);
    }

    [Fact]
    public void MatchingEveryPairOfEachLevelWins()
    {
        Assert.NotEqual(Picture(Piece(0)), Picture(Piece(2)));
        // Pair indices differ only in the low bit, so both halve to the same picture.
        Assert.Equal(Piece(0).character.CurrentChildIndex ^ 1, Piece(1).character.CurrentChildIndex);
        Assert.False(Piece(0).myCollider.enabled);
        EngineHost.Frame();
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.loop && s.isPlaying);
        MatchAPair();
        // With piece 0 covered, the first match is 2 and 3, which frees piece 0.
        Assert.False(Piece(2).gameObject.activeSelf || Piece(3).gameObject.activeSelf);
        Assert.True(Piece(0).myCollider.enabled);
        MatchAPair();
        Assert.Equal(1, manager.currentLevel);
        Assert.False(manager.levels[0].gameObject.activeSelf);
        MatchAPair();
        MatchAPair();
        Assert.Equal(1, Result);
    }

    [Fact]
    public void AWrongPairCostsALifeSharedByTheLevelsAndTheLastLosesWhileRefusedClicksCostNothing()
    {
        // Clicking covered piece 0 does nothing; clicking 1 selects it, and clicking it again
        // deselects it.
        Click(Piece(0).gameObject);
        Click(Piece(1).gameObject);
        Assert.False(Piece(0).effect.enabled);
        Assert.True(Piece(1).effect.enabled);
        Click(Piece(1).gameObject);
        Assert.False(Piece(1).effect.enabled);
        // Pieces 1 and 2 are not a pair: both stay and a life goes.
        Click(Piece(1).gameObject);
        Click(Piece(2).gameObject);
        Assert.True(Piece(1).gameObject.activeSelf && Piece(2).gameObject.activeSelf);
        Assert.Equal(1, Lives(manager.lifeHUD));
        Click(Piece(2).gameObject);
        Click(Piece(3).gameObject);
        // Piece 1 clicked while the 2 and 3 match is still playing out does not get selected.
        Click(Piece(1).gameObject);
        Assert.False(Piece(1).effect.enabled);
        EngineHost.Run(1.1f);
        MatchAPair();
        Assert.Equal(1, manager.currentLevel);
        // Level 1 still has one life left from level 0, so its first wrong pair ends the game with
        // 0.
        Click(Piece(1).gameObject);
        Assert.Null(Result);
        Click(Piece(3).gameObject);
        Assert.Equal(0, Result);
    }
}
