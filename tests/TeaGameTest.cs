/*
 * Tests TeaGame with four tins, each with a seven-step can and cap, an eight-step clickable tea
 * bag above it and a line renderer. OpenBag waits for a cap at zero turn and returns the bag above
 * that tin. The tests check that fifteen bags dropped into open tins win and that bags over closed
 * tins cost a life until the game is lost.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TeaGameTest : GameTest
{
    readonly TeaGame game;

    public TeaGameTest()
    {
        game = Obj("SCRIPT").AddComponent<TeaGame>();
        for (int i = 0; i < 4; i++)
        {
            float x = 3 * i - 4.5f;
            // Tins sit at x -4.5, -1.5, 1.5 and 4.5, with the cap 1.1 units above the can and the
            // bag at y 4.88.
            game.cans[i] = Sequence("can" + i, 7, new Vector3(x, -3.98f, 0)).gameObject;
            game.caps[i] = Sequence("cap" + i, 7, new Vector3(x, -2.88f, 0)).gameObject;
            game.teaBags[i] = Sequence("bag" + i, 8, new Vector3(x, 4.88f, 0)).gameObject;
            game.teaBags[i].AddComponent<BoxCollider2D>();
            game.linePoints[i] = Obj("line" + i).AddComponent<LineRenderer>();
        }
        game.steam = Obj("steam", default, Prefabs);
        game.lifeHUD = Lifes(2);
        EngineHost.Frame();
    }

    int Lives() { return game.lifeHUD.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }
    /// <summary>How far a cap is from fully open: 0 open, 90 closed.</summary>
    static float Turn(GameObject cap) { return Mathf.Repeat(cap.transform.eulerAngles.z + 90, 360); }

    /// <summary>Waits for a cap to stand fully open and gives the bag above its tin.</summary>
    GameObject OpenBag()
    {
        // Waits up to 3.5 seconds for a cap within half a degree of open.
        Assert.True(EngineHost.RunUntil(() => game.caps.Any(c => Turn(c) < 0.5f), 3.5f));
        return game.teaBags[Array.FindIndex(game.caps, c => Turn(c) < 0.5f)];
    }

    [Fact]
    public void FifteenBagsInOpenTinsWin()
    {
        for (int n = 1; n <= 15; n++)
        {
            GameObject bag = OpenBag();
            Click(bag);
            // After 0.4 seconds the bag is hidden and steam has spawned.
            EngineHost.Run(0.4f);
            Assert.False(bag.activeSelf);
            Assert.NotNull(GameObject.Find("steam(Clone)"));
            if (n == 15) break;
            // After 1.6 seconds more, the bag is back at its start height, and the line's second
            // point follows it.
            EngineHost.Run(1.6f);
            Assert.True(bag.activeSelf);
            Assert.Equal(4.88f, bag.transform.position.y, 2);
            Assert.Equal(bag.transform.position, game.linePoints[Array.IndexOf(game.teaBags, bag)].GetPosition(1));
        }
        Assert.Null(Result);
        Assert.True(RunToEnd(1f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void BagsOverClosedTinsCostALifeAndTheLastLoses()
    {
        GameObject open = OpenBag();
        // The test takes the first other bag to be over a closed tin, and clicking it costs a
        // life.
        GameObject closed = game.teaBags.First(b => b != open);
        Click(closed);
        Assert.Equal(1, Lives());
        Click(open);
        // After the right bag, a wrong one in the same round costs nothing.
        Click(closed);
        Assert.Equal(1, Lives());
        EngineHost.Run(2f);
        open = OpenBag();
        GameObject cap = game.caps[Array.IndexOf(game.teaBags, open)];
        // Waits for the open tin's cap to close to 90 degrees, so the bag above it is now wrong
        // and takes the last life.
        Assert.True(EngineHost.RunUntil(() => Mathf.Abs(Turn(cap) - 90) < 0.5f, 2.5f));
        Click(open);
        Assert.Equal(0, Result);
    }
}
