/*
 * Builds a FlyUp scene: an aiurel with a two-child sequence, a kinematic body, a polygon collider
 * and CloudHit, a nor cloud and a storm cloud as triggers, and a trampoline with an Animator and
 * Trambulin, then drives it with arrow keys and time. The first test fires the trampoline by
 * calling nextStep directly, steers right into the nor cloud and then left into the storm cloud,
 * and expects the parachute and a win between 4.4 and 4.6 seconds later. The second lets the
 * trampoline bounce it, then moves aside so it falls past and loses.
 */
using EduUtils.Visual;
using UnityEngine;
using static UnityEngine.EngineHost;
using Xunit;

public class FlyUpTest : GameTest
{
    readonly FlyUp game;
    readonly Transform aiurel;
    readonly Rigidbody2D body;
    readonly Trambulin trampoline;
    readonly GameObject[] clouds;

    public FlyUpTest()
    {
        game = Obj("SCRIPT").AddComponent<FlyUp>();
        aiurel = Sequence("aiurel", 2, new Vector3(0, -4.5f, 0)).transform;
        body = aiurel.gameObject.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        aiurel.gameObject.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };
        aiurel.gameObject.AddComponent<CloudHit>().mainReference = game;
        game.aiurel = aiurel.gameObject;
        game.arrows = new[] { Obj("left"), Obj("right") };
        game.bar = Obj("bar", new Vector3(8, -4, 0)).transform;
        game.rain = Obj("rain", default, Prefabs);
        game.cam = Cam.gameObject;
        game.parachute = Obj("parachute");
        game.parachute.SetActive(false);
        // The nor cloud at (3, 1.5) is reached by moving right; the storm cloud at (-2.5, 6.5) by
        // moving left from above.
        clouds = new[] { Cloud("nor", 3, 1.5f), Cloud("storm", -2.5f, 6.5f) };
        game.trambulina = Cloud("trambulina", 0, -5.5f).AddComponent<Animator>();
        trampoline = game.trambulina.gameObject.AddComponent<Trambulin>();
        trampoline.animator = game.trambulina;
        Frame();
    }

    /// <summary>
    /// A 3 by 1 trigger box, so the aiurel passes through and only the trigger calls fire.
    /// </summary>
    static GameObject Cloud(string name, float x, float y)
    {
        GameObject cloud = Obj(name, new Vector3(x, y, 0));
        BoxCollider2D box = cloud.AddComponent<BoxCollider2D>();
        box.size = new Vector2(3, 1);
        box.isTrigger = true;
        return cloud;
    }

    /// <summary>
    /// Presses the key, runs the given seconds and releases it; an overload of the inherited
    /// Hold(KeyCode, bool).
    /// </summary>
    void Hold(KeyCode key, float seconds)
    {
        KeyDown(key);
        Run(seconds);
        KeyUp(key);
    }

    [Fact]
    public void ANorCloudPushesItUpAndAnotherCloudOpensTheParachuteAndWins()
    {
        Run(0.16f);
        trampoline.nextStep();
        Assert.False(body.isKinematic);
        Assert.Equal(1u, aiurel.GetComponent<ObjectSequence>().CurrentChildIndex);
        Hold(KeyCode.RightArrow, 0.3f);
        Assert.True(RunUntil(() => aiurel.position.y > 4, 3));
        trampoline.idle();
        // The camera ends up 4.11 above the aiurel.
        Assert.Equal(aiurel.position.y + 4.11f, Cam.transform.position.y, 3);
        Assert.True(game.bar.localPosition.y > -3.9f);
        KeyDown(KeyCode.LeftArrow);
        Assert.True(RunUntil(() => game.parachute.activeSelf, 2));
        KeyUp(KeyCode.LeftArrow);
        Assert.Equal(0u, aiurel.GetComponent<ObjectSequence>().CurrentChildIndex);
        Assert.False(aiurel.GetComponent<PolygonCollider2D>().enabled);
        Assert.Equal(clouds[1].transform.position, GameObject.Find("rain(Clone)").transform.position);
        // 4.4 seconds in there is no result; 0.2 seconds more brings the win.
        Run(4.4f);
        Assert.Null(Result);
        Run(0.2f);
        Assert.Equal(1, Result);
    }

    [Fact]
    public void TheTrampolineBouncesItBackAndFallingBesideItLoses()
    {
        Assert.True(RunUntil(() => body.velocity.y < 0, 2));
        Assert.True(aiurel.position.y < 3.5f);
        Assert.True(RunUntil(() => body.velocity.y > 0, 3));
        Assert.True(aiurel.position.y > -5.5f);
        Hold(KeyCode.LeftArrow, 0.8f);
        // 0.8 seconds of left arrow from x 0 ends near -4, about 5 units a second.
        Assert.Equal(-4f, aiurel.position.x, 1);
        Assert.True(RunToEnd(4));
        Assert.Equal(0, Result);
        Assert.False(game.parachute.activeSelf);
    }
}
