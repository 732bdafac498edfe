/*
 * Runs DesertRunner and calls the runner's animation events by hand to check jumps, slides, lives,
 * the ostrich and the random desert effect. The runner is a kinematic body at x -5 with a tall
 * upCol box and a low downCol box. The four obstacle prefabs are trigger boxes with set heights
 * and offsets. The win test watches for a trigger box whose left edge enters x -4.5 to -3.3, just
 * ahead of the runner. It slides under the box when the box's bottom is above y -3.49 and jumps
 * otherwise. Move presses the key, then fires the hold and backToRun events at fixed times.
 */
using System.Linq;
using UnityEngine;
using static UnityEngine.EngineHost;
using Xunit;

public class DesertRunnerTest : GameTest
{
    readonly DesertRunner game;
    readonly AiurelAnimator anim;
    readonly Transform runner;
    readonly RandomEffectDesert fx;

    public DesertRunnerTest()
    {
        runner = Obj("aiurel", new Vector3(-5, -4.49f, 0)).transform;
        runner.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        game = Obj("SCRIPT").AddComponent<DesertRunner>();
        game.animator = runner.gameObject.AddComponent<Animator>();
        anim = runner.gameObject.AddComponent<AiurelAnimator>();
        anim.mainRef = game;
        anim.aiurel = game.animator;
        game.upCol = Box(Obj("upCol", runner.position, runner.gameObject), 1.2f, 2.4f, false);
        game.downCol = Box(Obj("downCol", runner.position, runner.gameObject), 0.5f, 1, false);
        game.obstacles = new[] { Box(Obj("soparla", default, Prefabs), -1.5f, 3.4f), Box(Obj("Groapa", default, Prefabs), 0, 0.6f),
            Box(Sequence("Camila", 4, default, Prefabs).gameObject, 0, 0.8f), Box(Obj("vartej", default, Prefabs), 0, 2) };
        game.arrows = new[] { Obj("up_arrow"), Obj("down_arrow") };
        game.ostrich = Obj("ostrich", new Vector3(3, -4.49f, 0));
        game.ostrich.AddComponent<Animator>();
        game.longMovingBg = Obj("longBg", new Vector3(-7.38f, 0, 0));
        game.shortMovingBg = Obj("shortBg");
        game.hitEffect = Obj("hit", default, Prefabs);
        game.lifeHUD = Lifes(3);
        game.bar = Obj("bar", new Vector3(8, -4, 0)).transform;
        fx = Obj("effects").AddComponent<RandomEffectDesert>();
        fx.effect = Obj("dust", default, fx.gameObject).AddComponent<ParticleSystem>();
        fx.effect.gameObject.SetActive(false);
        Frame();
    }

    /// <summary>
    /// The box is always 1 wide; offsetY shifts it up or down from its object.
    /// </summary>
    static GameObject Box(GameObject go, float offsetY, float height, bool trigger = true)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1, height);
        box.offset = new Vector2(0, offsetY);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>Presses the key; the host gives the move's animation events (hold, then backToRun).</summary>
    void Move(KeyCode key)
    {
        KeyDown(key);
        Frame();
        KeyUp(key);
        Run(0.2f);
        if (key == KeyCode.UpArrow) anim.delayJumpAnim(); else anim.delaySlideAnim();
        Run(1.3f);
        anim.backToRun();
    }

    [Fact]
    public void JumpingLowAndSlidingUnderHighObstaclesReachesTheOstrichAndWins()
    {
        int dodged = 0;
        while (Result == null && Time.time < 56)
        {
            // A trigger whose left edge lies between x -4.5 and -3.3 is the next obstacle to
            // dodge.
            Collider2D next = Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(c => c.isTrigger && c.bounds.min.x > -4.5f && c.bounds.min.x < -3.3f);
            if (next == null) { Frame(); continue; }
            // A bottom above y -3.49 marks a high obstacle to slide under; lower ones are jumped.
            Move(next.bounds.min.y > -3.49f ? KeyCode.DownArrow : KeyCode.UpArrow);
            dodged++;
        }
        Assert.Equal(1, Result);
        // Ten obstacles are dodged with no life lost, and the runner ends at the ostrich's x of 3.
        Assert.Equal(10, dodged);
        Assert.Equal(3, Lives(game.lifeHUD));
        Assert.Equal(3f, runner.position.x, 2);
        Assert.Equal(0f, game.bar.localPosition.y, 1);
    }

    [Fact]
    public void AMoveWaitsForBackToRunAndEachObstacleTouchedCostsALifeTheLastLoses()
    {
        KeyDown(KeyCode.DownArrow);
        Frame();
        KeyUp(KeyCode.DownArrow);
        // Down starts a slide at once and enables the low collider.
        Assert.True(game.downCol.activeSelf);
        KeyDown(KeyCode.UpArrow);
        Run(0.5f);
        // Up held during the slide does nothing until backToRun.
        Assert.Equal(-4.49f, runner.position.y, 3);
        anim.backToRun();
        Run(0.3f);
        KeyUp(KeyCode.UpArrow);
        // The jump starts only after backToRun, lifting the runner by 1.3, from y -4.49 to -3.19.
        Assert.Equal(-3.19f, runner.position.y, 3);
        anim.delayJumpAnim();
        Run(1.3f);
        anim.backToRun();
        Assert.True(RunUntil(() => Lives(game.lifeHUD) < 3, 10));
        Run(1.4f);
        // After a hit, the ostrich moves ahead to x 6.68 and returns to 3 within 3 s.
        Assert.Equal(6.68f, game.ostrich.transform.position.x, 2);
        Run(3);
        Assert.Equal(3f, game.ostrich.transform.position.x, 2);
        // Further hits take the remaining lives and lose.
        Assert.True(RunToEnd(20));
        Assert.Equal(0, Result);
    }

    [Fact]
    public void TheRandomEffectShowsAfterItsIntervalAndOnlyOneAtATime()
    {
        Assert.True(RunUntil(() => fx.showingEffect, 11));
        // The first effect shows between 5 s and about 10 s.
        Assert.InRange(Time.time, 5f, 10.05f);
        Assert.True(fx.effect.gameObject.activeSelf && fx.effect.isPlaying);
        float start = Time.time;
        Assert.True(RunUntil(() => !fx.showingEffect, 7));
        // The effect lasts about 6 s.
        Assert.Equal(6f, Time.time - start, 1);
        start = Time.time;
        Frame();
        // A new effect does not start in the frame where the last one ends.
        Assert.False(fx.showingEffect);
        Assert.True(RunUntil(() => fx.showingEffect, 11));
        Assert.InRange(Time.time - start, 5f, 10.05f);
    }
}
