/*
 * Drives bananaSwimm through the arrow keys. The swimmer carries a trigger collider, a kinematic
 * body and BananaCollision pointing at the game, so obstacle hits reach it. The constructor wires
 * every scene reference the game reads and runs one frame. Swim then steers on each frame and
 * reports once a result exists. The tests cover a win by dodging for fifty seconds and a loss of
 * all three lives to obstacles.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class bananaSwimmTest : GameTest
{
    readonly bananaSwimm game;
    readonly Transform me;

    public bananaSwimmTest()
    {
        game = Obj("SCRIPT").AddComponent<bananaSwimm>();
        me = Obj("aiurel", new Vector3(-6, 0, 0)).transform;
        me.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        me.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        // Collisions on the swimmer are forwarded to this game instance.
        me.gameObject.AddComponent<BananaCollision>().reference = game;
        game.aiurel = me.gameObject;
        game.bar = Obj("bar", new Vector3(0, -4, 0)).transform;
        ObjectSequence obst = Sequence("obstacol", 8, default, Prefabs);
        foreach (Transform t in obst.transform) t.gameObject.AddComponent<SpriteRenderer>();
        obst.gameObject.AddComponent<BoxCollider2D>();
        game.obstacles = obst.gameObject;
        game.splash = Obj("splash", default, Prefabs);
        game.splash.AddComponent<slpashStop>().animator = game.splash.AddComponent<Animator>();
        game.linePoint = Obj("line").AddComponent<LineRenderer>();
        game.linePoint.gameObject.AddComponent<LineRendererLayer>();
        game.movingBg = Obj("bg");
        game.startLine = Obj("startLine", new Vector3(-9, 0, 0));
        game.arrows = new[] { Obj("up"), Obj("down") };
        game.lifeHUD = Lifes(3);
        Button("reed", me.position);
        EngineHost.Frame();
    }

    int Lives() { return game.lifeHUD.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }

    /// <summary>Swims away from (or into) the next obstacle coming.</summary>
    bool Swim(bool dodge)
    {
        // The target is the nearest obstacle whose x is at most one unit behind the swimmer, so
        // one being passed still counts.
        Transform next = Object.FindObjectsOfType<BoxCollider2D>().Select(c => c.transform)
            .Where(t => t.name.StartsWith("obstacol") && t.position.x > me.position.x - 1).OrderBy(t => t.position.x).FirstOrDefault();
        float dy = next == null ? 0 : next.position.y - me.position.y;
        bool near = next != null && Mathf.Abs(dy) < 1.6f;
        // When dodging within 1.6 units, the swimmer moves away from the obstacle unless it sits
        // near an edge: at y 1.5 with an obstacle at 1, dy is -0.5, so it goes up. When not
        // dodging, it heads toward the obstacle with a 0.1 dead band.
        bool up = dodge ? near && (dy < 0 ? next.position.y < 2.6f : next.position.y < -3.5f) : dy > 0.1f;
        bool down = dodge ? near && !up : dy < -0.1f;
        Hold(KeyCode.UpArrow, up);
        Hold(KeyCode.DownArrow, down);
        return Result != null;
    }

    [Fact]
    public void DodgingEveryObstacleForFiftySecondsWins()
    {
        // False here means that no result was set during 50 seconds of dodging.
        Assert.False(EngineHost.RunUntil(() => Swim(true), 50));
        Assert.Null(GameObject.Find("obstacol(Clone)"));
        Assert.True(RunToEnd(3.5f));
        Assert.Equal(1, Result);
        Assert.Equal(3, Lives());
        // The swimmer finishes near x 12, compared to one decimal place, with all three lives
        // kept.
        Assert.Equal(12f, me.position.x, 1);
    }

    [Fact]
    public void OnlyObstaclesCostALifeEachAndTheLastLoses()
    {
        // Steering into obstacles must cost the first life within 10 seconds.
        Assert.True(EngineHost.RunUntil(() => Swim(false) || Lives() < 3, 10));
        Assert.Equal(2, Lives());
        slpashStop splash = Object.FindObjectOfType<slpashStop>();
        // Stopping the splash disables its animator.
        splash.stopIt();
        Assert.False(splash.animator.enabled);
        // Holding course into obstacles until lives run out ends with result 0.
        Assert.True(EngineHost.RunUntil(() => Swim(false), 20));
        Assert.Equal(0, Result);
    }
}
