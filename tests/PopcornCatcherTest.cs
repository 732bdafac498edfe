/*
 * Tests PopcornCatcher with a kinematic trigger catcher at y -4 that refers back to the game. The
 * setup also builds 24 small popcorn sequences, two arrows, popcorn and stone prefabs with
 * colliders, and three lives. Play runs each frame inside RunUntil. It looks at spawned clone
 * pieces not below the catcher, holds arrow keys to step away from a close piece of the unwanted
 * kind or toward a reachable wanted one, and reports whether the game has ended. The tests check
 * that catching all popcorn while dodging stones wins and that catching stones loses.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PopcornCatcherTest : GameTest
{
    readonly PopcornCatcher game;
    readonly AiurelAnimControler catcher;

    public PopcornCatcherTest()
    {
        game = Obj("SCRIPT").AddComponent<PopcornCatcher>();
        GameObject me = Obj("aiurel", new Vector3(0, -4, 0));
        me.AddComponent<BoxCollider2D>().isTrigger = true;
        me.AddComponent<Rigidbody2D>().isKinematic = true;
        catcher = me.AddComponent<AiurelAnimControler>();
        catcher.mainReference = game;
        game.aiurel = catcher.animator = me.AddComponent<Animator>();
        for (int i = 0; i < 24; i++) game.allSmallCorns[i] = Sequence("small" + i, 5).gameObject;
        game.arrows = new[] { Obj("left"), Obj("right") };
        game.goodCorn = Sequence("Popcorn", 5, default, Prefabs).gameObject;
        game.goodCorn.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        game.badCorn = Button("stone", default, Prefabs, 0.5f);
        game.endEffect = Obj("effect", default, Prefabs);
        game.lifeHUD = Lifes(3);
        EngineHost.Frame();
    }

    /// <summary>
    /// Lives are counted as active children of the HUD.
    /// </summary>
    int Lives() { return game.lifeHUD.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }

    /// <summary>Walks under the lowest reachable piece of the wanted kind and away from a low piece of the other kind.</summary>
    bool Play(bool wantGood)
    {
        Vector3 me = catcher.transform.position;
        float target = me.x;
        // Only spawned clones no lower than half a unit below the catcher are kept, lowest first.
        var pieces = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.name.EndsWith("(Clone)") && c.transform.position.y > me.y - 0.5f)
            .OrderBy(c => c.transform.position.y).ToList();
        // A piece of the other kind counts as a threat when it is under 2.5 units above and within
        // 1.2 units sideways.
        var avoid = pieces.FirstOrDefault(c => c.name.StartsWith("Popcorn") != wantGood && c.transform.position.y < me.y + 2.5f && Mathf.Abs(c.transform.position.x - me.x) < 1.2f);
        // A piece counts as reachable when its sideways gap divided by 3.5 is below its height gap
        // divided by 3.1. For example, a piece 2 units aside and 3.1 up gives 0.57 against 1.
        var seek = pieces.FirstOrDefault(c => c.name.StartsWith("Popcorn") == wantGood && Mathf.Abs(c.transform.position.x - me.x) / 3.5f < (c.transform.position.y - me.y) / 3.1f);
        // The target moves two units to the side away from the threat.
        if (avoid != null) target = me.x + (avoid.transform.position.x < me.x ? 2 : -2);
        else if (seek != null) target = seek.transform.position.x;
        // Both keys are released within 0.05 units of the target.
        Hold(KeyCode.LeftArrow, target < me.x - 0.05f);
        Hold(KeyCode.RightArrow, target > me.x + 0.05f);
        return Result != null;
    }

    [Fact]
    public void CatchingTwentyFourPopcornsWhileDodgingStonesWins()
    {
        Assert.True(EngineHost.RunUntil(() => Play(true), 150));
        Assert.Equal(1, Result);
        Assert.All(game.allSmallCorns, c => Assert.True(c.activeSelf));
        Assert.Equal(3, Lives());
        // Five end effect clones are expected at the end.
        Assert.Equal(5, Object.FindObjectsOfType<Transform>().Count(t => t.name == "effect(Clone)"));
    }

    [Fact]
    public void EachCaughtStoneCostsALifeAndTheLastLoses()
    {
        // Stops at the first lost life or the end of the game.
        Assert.True(EngineHost.RunUntil(() => Play(false) || Lives() < 3, 30));
        Assert.Equal(2, Lives());
        Assert.True(catcher.animator.GetCurrentAnimatorStateInfo(0).IsName("bad_aiurel"));
        // The test returns the catcher to idle itself with waitForIdle.
        catcher.waitForIdle();
        EngineHost.Run(1.5f);
        Assert.True(catcher.animator.GetCurrentAnimatorStateInfo(0).IsName("idle_aiurel"));
        Assert.True(EngineHost.RunUntil(() => Play(false), 60));
        Assert.Equal(0, Result);
    }
}
