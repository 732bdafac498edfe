/*
 * Drives CarGame with the arrow keys to check lane changes, crashes and the win at the end of the
 * road. Begin turns (lane, y) pairs into obstacle buttons parented to the moving road, each with
 * eight kind children and an ObjectSequence, then steps one frame. The win test steers with Lane
 * and Blocked, reading only positions, and swerves whenever an obstacle is ahead in the current
 * lane. Press holds a key down for exactly one frame.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;
using static UnityEngine.KeyCode;

public class CarGameTest : GameTest
{
    /// <summary>
    /// The centres of the four lanes, about 3.75 apart; the taxi starts in lane 1.
    /// </summary>
    static readonly float[] laneX = { -5.15f, -1.4f, 2.38f, 6.12f };
    readonly CarGame game;
    readonly Transform taxi;

    public CarGameTest()
    {
        game = Obj("SCRIPT").AddComponent<CarGame>();
        game.toMove = Obj("road");
        taxi = Obj("taxi", new Vector3(laneX[1], -3, 0)).transform;
        BoxCollider2D box = taxi.gameObject.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        taxi.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        box.size = new Vector2(1.5f, 2.5f);
        taxi.gameObject.AddComponent<TaxiHitBox>().mainReference = game;
        game.taxi = taxi.gameObject;
        game.bangEffect = Obj("bang", default, Prefabs);
        game.bar = Obj("bar", new Vector3(0, -4, 0)).transform;
        game.arrows = new[] { Obj("left"), Obj("right") };
        game.badFX = Clip(1f);
    }

    /// <summary>Puts one obstacle on the road a (lane, y) pair and starts the game.</summary>
    void Begin(params (int lane, float y)[] placed)
    {
        game.obstacles = placed.Select((p, i) =>
        {
            GameObject o = Button("obstacle" + i, new Vector3(laneX[p.lane], p.y, 0), game.toMove, 1.5f);
            foreach (string kind in new[] { "a", "b", "c", "hole", "car", "cone", "car2", "rock" }) Obj(kind, default, o);
            o.AddComponent<ObjectSequence>();
            return o;
        }).ToArray();
        EngineHost.Frame();
    }

    /// <summary>
    /// Returns the lane whose centre is within 1.8 of the taxi. During a change, for example at x
    /// -3.3, which is 1.85 and 1.9 from the nearest centres, it returns -1.
    /// </summary>
    int Lane() { return System.Array.FindIndex(laneX, x => Mathf.Abs(x - taxi.position.x) < 1.8f); }

    bool Blocked(int lane)
    {
        // Lanes off the road, -1 included, count as blocked. An obstacle blocks a lane when it is
        // active, within 1 of the lane centre, and between 2.5 below and 7 above the taxi.
        return lane < 0 || lane > 3 || game.obstacles.Any(o => o != null && o.activeSelf && Mathf.Abs(o.transform.position.x - laneX[lane]) < 1
            && o.transform.position.y > taxi.position.y - 2.5f && o.transform.position.y < taxi.position.y + 7);
    }

    void Press(KeyCode key) { EngineHost.KeyDown(key); EngineHost.Frame(); EngineHost.KeyUp(key); }

    [Fact]
    public void ChangingLaneAwayFromEachObstacleUntilTheRoadEndsWins()
    {
        Begin((1, 10), (0, 22), (1, 34), (2, 40), (3, 58), (2, 70), (1, 82), (0, 94));
        Assert.True(EngineHost.RunUntil(() =>
        {
            int lane = Lane();
            // Swerve right when the lane to the left is blocked too, otherwise swerve left.
            if (Blocked(lane)) Press(Blocked(lane - 1) ? RightArrow : LeftArrow);
            return Result != null;
        }, 35));
        Assert.Equal(1, Result);
        Assert.All(game.obstacles, o => Assert.True(o == null));
        // The taxi is expected to end at y 9, up from its start at -3.
        Assert.Equal(9f, taxi.position.y, 2);
    }

    [Fact]
    public void TouchingAnObstacleStopsTheRoadAndLosesOnceTheCrashSoundEnds()
    {
        Begin((1, 5), (1, 7));
        // The first hit makes one obstacle inactive and spawns a bang.
        Assert.True(EngineHost.RunUntil(() => game.obstacles.Any(o => !o.activeSelf), 10));
        Assert.NotNull(GameObject.Find("bang(Clone)"));
        float road = game.toMove.transform.position.y;
        // The loss waits for the one-second crash sound: no result after 0.9 s, and a result by
        // 1.1 s.
        EngineHost.Run(0.9f);
        Assert.Null(Result);
        Assert.True(RunToEnd(0.2f));
        Assert.Equal(0, Result);
        EngineHost.Run(5);
        // Only one end is reported, only one obstacle was hit, and the road has not moved since
        // the crash.
        Assert.Equal(1, Ends);
        Assert.Single(game.obstacles, o => !o.activeSelf);
        Assert.Equal(road, game.toMove.transform.position.y);
    }

    [Fact]
    public void ALaneChangeTakesOnePressAndIsRefusedAtTheEdgeAndDuringTheTilt()
    {
        Begin((0, 200));
        // Holding the key for a whole second still changes only one lane, from 1 to 2.
        EngineHost.KeyDown(RightArrow);
        EngineHost.Run(1);
        EngineHost.KeyUp(RightArrow);
        Assert.Equal(laneX[2], taxi.position.x, 2);
        Press(RightArrow);
        EngineHost.Run(0.5f);
        // From lane 3, a further right press is refused at the edge.
        Press(RightArrow);
        EngineHost.Run(0.5f);
        Assert.Equal(laneX[3], taxi.position.x, 2);
        Press(LeftArrow);
        // The second left press comes during the first change's tilt and is refused, so the taxi
        // ends in lane 2.
        Press(LeftArrow);
        EngineHost.Run(0.5f);
        Assert.Equal(laneX[2], taxi.position.x, 2);
    }
}
