/*
 * Builds a LampionGame with a five-child lantern sequence, a trigger collider with LampionHitBox
 * and three lives, then places objects named cloud, bird or GlowBlue above it and lets it rise.
 * FlyTo runs until the lantern is above a height, and Steer holds an arrow until its x is within
 * 0.03 of a target. The win test takes a cloud, which costs a life and moves the stage from 0 to
 * 1, mends it at a glow, and steers back to x 0 to pass under the bird's column. The loss test
 * shows a glow at stage 0 is only consumed, while each of three clouds costs a life and a stage.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class LampionGameTest : GameTest
{
    readonly LampionGame game;
    readonly ObjectSequence lamp;

    public LampionGameTest()
    {
        game = Obj("SCRIPT").AddComponent<LampionGame>();
        lamp = Sequence("lampion", 5);
        lamp.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        lamp.gameObject.AddComponent<LampionHitBox>();
        lamp.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        game.lampion = lamp.gameObject;
        game.bar = Obj("bar", new Vector3(0, -4, 0)).transform;
        game.poofEffect = Obj("poof", default, Prefabs);
        game.myCamera = Cam.gameObject;
        game.letterBoxCam = Obj("letterBox");
        game.arrows = new[] { Obj("left_arrow"), Obj("right_arrow") };
        game.lifeHUD = Lifes(3);
    }

    void FlyTo(float y) { Assert.True(EngineHost.RunUntil(() => lamp.transform.position.y > y, 60)); }

    void Steer(KeyCode key, float x)
    {
        EngineHost.KeyDown(key);
        Assert.True(EngineHost.RunUntil(() => Mathf.Abs(lamp.transform.position.x - x) < 0.03f, 5));
        EngineHost.KeyUp(key);
    }

    [Fact]
    public void SteeringToAGlowMendsTheLanternAndClimbingPast105Wins()
    {
        // The cloud at x 0 is straight above; the glow and bird share x 3, so the lantern must
        // move there and back.
        Button("cloud", new Vector3(0, 10, 0));
        GameObject glow = Button("GlowBlue", new Vector3(3, 30, 0));
        Button("bird", new Vector3(3, 50, 0));
        // The first frame runs only after the obstacles exist.
        EngineHost.Frame();
        FlyTo(12);
        Assert.Equal(1u, lamp.CurrentChildIndex);
        Assert.Equal(2, Lives(game.lifeHUD));
        Steer(KeyCode.RightArrow, 3);
        FlyTo(31);
        // A destroyed Unity object compares equal to null.
        Assert.True(glow == null);
        Assert.Equal(0u, lamp.CurrentChildIndex);
        FlyTo(40);
        Steer(KeyCode.LeftArrow, 0);
        Assert.True(RunToEnd(60));
        Assert.Equal(1, Result);
        Assert.Equal(0u, lamp.CurrentChildIndex);
        Assert.Equal(2, Lives(game.lifeHUD));
        Assert.True(lamp.transform.position.y > 115);
    }

    [Fact]
    public void AGlowAtFirstStageIsOnlyTakenEachObstacleCostsALifeAndAStageAndTheLastLoses()
    {
        GameObject glow = Button("GlowBlue", new Vector3(0, 5, 0));
        for (int i = 1; i <= 3; i++) Button("cloud" + i, new Vector3(0, 5 + 5 * i, 0));
        EngineHost.Frame();
        FlyTo(7);
        Assert.True(glow == null);
        Assert.Equal(0u, lamp.CurrentChildIndex);
        FlyTo(12);
        Assert.Equal(1u, lamp.CurrentChildIndex);
        Assert.Equal(2, Lives(game.lifeHUD));
        Assert.NotNull(GameObject.Find("poof(Clone)"));
        FlyTo(17);
        Assert.Equal(2u, lamp.CurrentChildIndex);
        Assert.True(RunToEnd(5));
        Assert.Equal(0, Result);
        Assert.Equal(3u, lamp.CurrentChildIndex);
        float y = lamp.transform.position.y;
        EngineHost.Run(1);
        // After the loss the lantern no longer moves, even over another second.
        Assert.Equal(y, lamp.transform.position.y);
    }
}
