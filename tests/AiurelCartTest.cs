/*
 * Builds an AiurelCart scene by hand and steps it frame by frame to check riding, balloon popping,
 * jumping, falling and reloading. The constructor sets every field the script reads while the
 * scene root stays inactive. Each test then lays its own rails and calls Begin, which activates
 * the root and steps one frame. Countdown and animation events are raised directly with
 * StringEvent, so the tests control exactly when "go" and "upDone" happen. The asserted positions
 * fit a cart speed of 4 units a second after "go": 12 after 3 s, and 4 after 1 s.
 */
using EduUtils.Events;
using UnityEngine;
using static UnityEngine.EngineHost;
using Xunit;

public class AiurelCartTest : GameTest
{
    readonly GameObject root;
    readonly AiurelCart game;
    readonly Rigidbody2D body;
    readonly GameObject[] baloons = new GameObject[4];

    public AiurelCartTest()
    {
        root = Obj("scene");
        // Inactive until Begin, so the script cannot start before a test has placed its rails.
        root.SetActive(false);
        game = Obj("SCRIPT", default, root).AddComponent<AiurelCart>();
        game.cart = Obj("cart");
        body = game.cart.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        game.wheels = new Collider2D[2];
        for (int i = 0; i < 2; i++)
        {
            // The wheels sit at x -0.5 and 0.5 with y -0.5, so a size of 0.3 puts their bottoms at
            // y -0.65.
            BoxCollider2D wheel = Obj("wheel" + i, new Vector3(i - 0.5f, -0.5f, 0), game.cart).AddComponent<BoxCollider2D>();
            wheel.size = new Vector2(0.3f, 0.3f);
            game.wheels[i] = wheel;
        }
        game.aiurelRef = Obj("aiurel", default, game.cart);
        game.aiurelRef.AddComponent<Animator>();
        game.aiurelRef.AddComponent<TweenCallbackHelper>();
        game.railHolder = Obj("rails");
        game.baloonHolder = Obj("baloons");
        for (int i = 0; i < 4; i++)
        {
            // Balloons stand at x 10, 100, 190 and 280, all on the cart's path; the second one is
            // lowered to y -0.3.
            baloons[i] = Obj("baloon" + i, new Vector3(10 + 90 * i, i == 1 ? -0.3f : 0, 0), game.baloonHolder);
            baloons[i].AddComponent<BoxCollider2D>().isTrigger = true;
            baloons[i].AddComponent<ColliderEventSystem>();
        }
        game.reloadGame = Button("reload", new Vector3(-7, 4, 0), Cam.gameObject);
        game.countdownEvent = Obj("countdown", default, Cam.gameObject).AddComponent<TweenCallbackHelper>();
        game.bar = Obj("bar", new Vector3(8, -4, 0)).transform;
        game.baloonPopEffectPrefab = Obj("pop", default, Prefabs);
        game.jumpForce = 500;
    }

    /// <summary>A rail from x from to x to, its top at the wheels' bottom.</summary>
    void Rail(float from, float to)
    {
        // A centre at y -0.75 with a height of 0.2 puts the rail's top at -0.65, exactly under the
        // wheels.
        GameObject rail = Obj("rail", new Vector3((from + to) / 2, -0.75f, 0), game.railHolder);
        rail.AddComponent<BoxCollider2D>().size = new Vector2(to - from, 0.2f);
    }

    void Begin()
    {
        root.SetActive(true);
        Frame();
    }

    [Fact]
    public void TheCartRidesTheRailsPopsEachBalloonItPassesJumpsAGapAndWinsAtTheEnd()
    {
        Rail(-3, 20);
        // The cart must jump the gap between x 20 and 24.
        Rail(24, 380);
        Begin();
        Run(1);
        Assert.Equal(0f, body.position.x);
        game.countdownEvent.StringEvent("go");
        Run(3);
        Assert.Equal(12f, body.position.x, 1);
        Assert.Equal(0f, body.position.y, 1);
        Assert.True(baloons[0] == null);
        // The bar starts at y -4; the asserts expect -3 after the first balloon and 0 at the end.
        Assert.Equal(-3f, game.bar.position.y, 3);
        Assert.Equal(body.position.x, Cam.transform.position.x, 3);
        // Jump just before the rail ends at x 20; at 4 units a second, reaching 17.5 from 12 fits
        // inside the 2 s cap.
        Assert.True(RunUntil(() => body.position.x >= 17.5f, 2));
        KeyDown(KeyCode.Space);
        Frame();
        KeyUp(KeyCode.Space);
        Assert.True(body.velocity.y > 9);
        Assert.True(game.aiurelRef.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("jumping_up"));
        Run(0.5f);
        float vy = body.velocity.y;
        MouseDown();
        Frame();
        MouseUp();
        // A mouse press in mid-air adds nothing: the velocity only falls by gravity, 9.81 over one
        // 0.02 s step.
        Assert.Equal(vy - 9.81f * 0.02f, body.velocity.y, 3);
        // Ending the up animation by hand lets the cart come down onto the second rail.
        game.aiurelRef.GetComponent<TweenCallbackHelper>().StringEvent("upDone");
        Assert.True(RunUntil(() => body.position.x > 27, 3));
        Assert.Equal(0f, body.position.y, 1);
        Assert.Equal(0f, body.velocity.y);
        // Going from about x 27 to 373.24 at 4 units a second takes about 86.6 s, inside the 92 s
        // cap.
        Assert.True(RunToEnd(92));
        Assert.Equal(1, Result);
        Assert.True(body.position.x >= 373.24f);
        Assert.Equal(0f, game.bar.position.y, 3);
    }

    [Fact]
    public void TheCartFallsIntoAGapWhereTheRailEndsAndLoses()
    {
        Rail(-3, 3);
        Begin();
        game.countdownEvent.StringEvent("go");
        Run(0.5f);
        Assert.Equal(0f, body.position.y, 1);
        Assert.True(RunToEnd(5));
        Assert.Equal(0, Result);
        // With no rail past x 3, the cart drops until the game ends in a loss.
        Assert.True(body.position.y < -7.14f);
    }

    [Fact]
    public void ReloadWaitsForTheCountdownThenPutsTheCartBackAndCountsDownAgain()
    {
        Rail(-3, 380);
        Begin();
        // A reload before "go" spawns no new countdown.
        Click(game.reloadGame);
        Assert.Null(GameObject.Find("countdown(Clone)"));
        game.countdownEvent.StringEvent("go");
        Run(3);
        // A reload mid-ride puts the cart, camera and bar back and starts a countdown clone; the
        // cart stays at x 0 until that clone raises "go".
        Click(game.reloadGame);
        Assert.Equal(0f, body.position.x);
        Assert.Equal(0f, Cam.transform.position.x);
        Assert.Equal(-4f, game.bar.position.y);
        Run(1);
        Assert.Equal(0f, body.position.x);
        GameObject.Find("countdown(Clone)").GetComponent<TweenCallbackHelper>().StringEvent("go");
        Run(1);
        Assert.Equal(4f, body.position.x, 1);
        Assert.Null(Result);
    }
}
