/*
 * Builds a MainGarbagLifter scene with four level prefabs holding 2, 2, 3 and 3 garbage pieces,
 * each a 3 by 3 button with eight small children, an ObjectSequence, a Rigidbody2D and a
 * LiftableGarbage that holds the balloon prefab. The balloon prefab has eight colour children, a
 * small collider, negative gravity, a hinge joint and a pop effect. A ground sits at y -5, a
 * trigger collector spans the top at y 4, and a reset button sits at the corner. Clicking on a
 * piece ties a balloon there; Lift ties four at its corners and waits until the piece is
 * destroyed. The tests cover a four-level win, one balloon being too weak, the twenty-balloon cap
 * and reset.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MainGarbagLifterTest : GameTest
{
    readonly MainGarbagLifter game;

    public MainGarbagLifterTest()
    {
        game = Obj("SCRIPT").AddComponent<MainGarbagLifter>();
        GameObject baloon = Obj("baloon", default, Prefabs), pop = Obj("pop", default, Prefabs);
        for (int i = 0; i < 8; i++) Obj("colour" + i, default, baloon);
        baloon.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        // A gravity scale of -0.4 makes the balloon accelerate upward.
        baloon.AddComponent<Rigidbody2D>().gravityScale = -0.4f;
        baloon.AddComponent<HingeJoint2D>();
        pop.AddComponent<ParticleSystem>();
        baloon.AddComponent<Baloon>().effectPrefab = pop.AddComponent<ParticleSystemCleaner>();
        game.levels = new[] { 2, 2, 3, 3 }.Select((count, l) =>
        {
            GameObject level = Obj("level" + l, default, Prefabs);
            for (int g = 0; g < count; g++)
            {
                // Pieces sit 4 apart from x -6 at y -3, so three pieces are at -6, -2 and 2.
                GameObject piece = Button("garbage" + g, new Vector3(-6 + 4 * g, -3, 0), level, 3);
                for (int i = 0; i < 8; i++) Button("obiect", piece.transform.position, piece, 0.5f);
                piece.AddComponent<ObjectSequence>();
                piece.AddComponent<Rigidbody2D>();
                piece.AddComponent<LiftableGarbage>().BaloonPrefab = baloon;
            }
            return level;
        }).ToArray();
        // The ground's top is at -4.5, where the bottom of a 3-high piece centred at -3 rests.
        Obj("ground", new Vector3(0, -5, 0)).AddComponent<BoxCollider2D>().size = new Vector2(20, 1);
        game.resetBtn = Button("reset", new Vector3(8, -4, 0));
        BoxCollider2D collector = Button("collector", new Vector3(0, 4, 0)).GetComponent<BoxCollider2D>();
        collector.gameObject.AddComponent<CollisionCheck>();
        collector.isTrigger = true;
        collector.size = new Vector2(20, 1);
        EngineHost.Frame();
    }

    /// <summary>
    /// Reads the current level each call, so after reset or a level change it returns the new
    /// pieces.
    /// </summary>
    LiftableGarbage[] Pieces() { return game.currentLevel.GetComponentsInChildren<LiftableGarbage>(); }

    /// <summary>Ties a balloon to the piece at each spot around its centre, as it moves.</summary>
    static void Tie(LiftableGarbage piece, params Vector3[] spots)
    {
        // Each spot is added to the piece's position at the moment of the click, so a piece
        // already rising is still hit.
        foreach (Vector3 spot in spots) EngineHost.Click(piece.transform.position + spot);
    }

    /// <summary>Ties four balloons to the piece and lets them lift it into the collector.</summary>
    static void Lift(LiftableGarbage piece)
    {
        Tie(piece, new Vector3(-1, 1), new Vector3(1, 1), new Vector3(-1, -1), new Vector3(1, -1));
        Assert.True(EngineHost.RunUntil(() => piece == null, 5));
    }

    [Fact]
    public void LiftingEachLevelsPiecesIntoTheCollectorPlaysFourLevelsAndWins()
    {
        for (int level = 0; level < 4; level++)
        {
            Assert.Equal(level, game.currentLevelIndex);
            foreach (LiftableGarbage piece in Pieces()) Lift(piece);
            // 1.1 seconds lets the next level come up.
            EngineHost.Run(1.1f);
        }
        Assert.Equal(1, Result);
        Assert.All(game.curBaloons, b => Assert.True(b == null));
    }

    [Fact]
    public void OneBalloonCannotLiftAPieceAndWithBalloonsPoppedItFallsBackOntoTheGround()
    {
        LiftableGarbage piece = Pieces()[0];
        Tie(piece, new Vector3(-1, 1));
        EngineHost.Run(1);
        // One balloon leaves the piece at -3, within 0.05.
        Assert.Equal(-3f, piece.transform.position.y, 1);
        Tie(piece, new Vector3(1, 1), new Vector3(-1, -1));
        EngineHost.Run(1);
        Assert.True(piece.transform.position.y > -2.9f);
        // A popped balloon leaves curBaloons, so the second click on index 0 pops the next one and
        // leaves one balloon, which cannot hold the piece up.
        Click(game.curBaloons[0]);
        Click(game.curBaloons[0]);
        Assert.True(EngineHost.RunUntil(() => piece.GetComponent<Rigidbody2D>().velocity.y == 0, 3));
        Assert.Equal(-3f, piece.transform.position.y, 1);
    }

    [Fact]
    public void TwentyBalloonsAtMostAndPoppingOneFreesAPlace()
    {
        LiftableGarbage piece = Pieces()[0];
        // A 5 by 5 grid 0.6 apart from -1.2 to 1.2, without its centre (index 12), gives 24 spots;
        // i = 0 is (-1.2, -1.2).
        var spots = Enumerable.Range(0, 25).Where(i => i != 12).Select(i => new Vector3(i % 5 - 2, i / 5 - 2, 0) * 0.6f).ToArray();
        Tie(piece, spots.Take(21).ToArray());
        // Only 20 of the 21 clicks tie a balloon.
        Assert.Equal(20, game.countTheBaloons);
        Assert.Equal(20, Object.FindObjectsOfType<Baloon>().Length);
        GameObject popped = game.curBaloons[3];
        Click(popped);
        Assert.True(popped == null);
        Assert.Equal(19, game.countTheBaloons);
        Assert.DoesNotContain(popped, game.curBaloons);
        Assert.NotNull(GameObject.Find("pop(Clone)"));
        // spots[20], refused before, now ties, as popping freed a place.
        Tie(piece, spots[20]);
        Assert.Equal(20, game.countTheBaloons);
    }

    [Fact]
    public void ResetDropsTheBalloonsAndRebuildsTheLevelWhoseCountStartsOver()
    {
        GameObject first = game.currentLevel;
        Lift(Pieces()[0]);
        Tie(Pieces()[0], Vector3.one);
        GameObject tied = game.curBaloons.Last();
        Click(game.resetBtn);
        Assert.True(first == null && tied == null);
        Assert.Equal(0, game.countTheBaloons);
        // The rebuilt level has both its pieces again, although one was lifted before reset.
        Assert.Equal(2, Pieces().Length);
        Lift(Pieces()[0]);
        // The count starts over after reset: one lift stays on level 0, and the second advances to
        // level 1.
        EngineHost.Run(1.1f);
        Assert.Equal(0, game.currentLevelIndex);
        Lift(Pieces()[0]);
        EngineHost.Run(1.1f);
        Assert.Equal(1, game.currentLevelIndex);
    }
}
