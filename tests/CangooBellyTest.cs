/*
 * Taps the risen aiurel and kangoo characters of CangooBelly to check the tap counter, lives,
 * splashes, and the win and loss. Characters are buttons whose ObjectSequence holds an idle child
 * at index 0 and a hit child at index 1; the game spawns clones of them. Shown finds a clone by
 * name and condition. TapRisen waits up to 60 s for a fully risen, untapped clone and then clicks
 * it. Seventeen aiurel taps win, and each kangoo tap takes one of the two lives.
 */
using System;
using System.Linq;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class CangooBellyTest : GameTest
{
    readonly CangooBelly game;

    public CangooBellyTest()
    {
        game = Obj("SCRIPT").AddComponent<CangooBelly>();
        game.tinta = Obj("tinta");
        // Fills the first four slots of the component's splash array with prefabs.
        for (int i = 0; i < 4; i++) game.allSplash[i] = Obj("splash" + i, default, Prefabs);
        game.aiurel = Character("aiurel");
        game.kangoo = Character("kangoo");
        game.lifeHUD = Lifes(2);
        EngineHost.Frame();
    }

    GameObject Character(string name)
    {
        // A button prefab with idle and hit children; an ObjectSequence index of 1 marks a clone
        // as tapped.
        GameObject go = Button(name, default, Prefabs);
        Obj("idle", default, go);
        Obj("hit", default, go);
        go.AddComponent<ObjectSequence>();
        return go;
    }

    static GameObject Shown(string name, Func<GameObject, bool> cond) => UnityEngine.Object.FindObjectsOfType<ObjectSequence>()
        .Select(s => s.gameObject).FirstOrDefault(g => g.name == name + "(Clone)" && cond(g));

    // Fully risen above its hole (y 1.0515 or -4.2025, risen by 1.137) and not tapped yet.
    static bool Risen(GameObject g) => g.GetComponent<ObjectSequence>().CurrentChildIndex == 0
        && (Mathf.Abs(g.transform.position.y - 2.1885f) < 1e-3f || Mathf.Abs(g.transform.position.y + 3.0655f) < 1e-3f);

    GameObject TapRisen(string name)
    {
        GameObject found = null;
        // found is assigned inside the condition, so the matching clone is on hand once the wait
        // ends.
        Assert.True(EngineHost.RunUntil(() => (found = Shown(name, Risen)) != null, 60f));
        Click(found);
        return found;
    }

    [Fact]
    public void SeventeenAiurelTapsWin()
    {
        for (int i = 1; i <= 17; i++)
        {
            GameObject tapped = TapRisen("aiurel");
            Assert.Equal(i, game.counter);
            // A tap switches the clone to its hit child.
            Assert.Equal(1u, tapped.GetComponent<ObjectSequence>().CurrentChildIndex);
        }
        Assert.Equal(1, Result);
        Assert.Equal(2, Lives(game.lifeHUD));
    }

    /// <summary>
    /// Finds splash objects by their name prefix, clones included.
    /// </summary>
    static Transform[] Splashes() => UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("splash")).ToArray();

    [Fact]
    public void TwoCharactersTappedTogetherEachKeepTheirOwnSplashUntilTheyGo()
    {
        for (int i = 0; i < 11; i++) TapRisen("aiurel");
        // From 11 taps on, one rises each second and stays a second: catch one going down while
        // the next has risen.
        GameObject down = null, up = null;
        Assert.True(EngineHost.RunUntil(() => (up = Shown("aiurel", Risen)) != null && (down = Shown("aiurel", g => g != up
            && g.GetComponent<ObjectSequence>().CurrentChildIndex == 0 && g.GetComponent<MouseEventSystem>() != null
            && !Risen(g) && g.transform.position.x != up.transform.position.x)) != null, 60f));
        // Both clones are tapped together, raising the counter from 11 to 13.
        Click(down);
        Click(up);
        Assert.Equal(13, game.counter);
        // The falling clone leaves first, and its splash must leave with it, so only the splash
        // under the other remains.
        Assert.True(EngineHost.RunUntil(() => down == null, 1f));
        Assert.Equal(up.transform.position.x, Assert.Single(Splashes()).position.x);
        Assert.True(EngineHost.RunUntil(() => up == null, 2f));
        Assert.Empty(Splashes());
    }

    [Fact]
    public void KangooTapsCostLivesTheLastLosesAndRisingOrTappedOnesAreRefused()
    {
        GameObject rising = null;
        Assert.True(EngineHost.RunUntil(() => (rising = Shown("aiurel", g => true)) != null, 2f));
        // A clone that is still rising refuses the tap: it stays idle and the counter stays at 0.
        Click(rising);
        Assert.Equal(0u, rising.GetComponent<ObjectSequence>().CurrentChildIndex);
        Assert.Equal(0, game.counter);
        for (int i = 0; i < 3; i++) TapRisen("aiurel");
        GameObject kangoo = TapRisen("kangoo");
        Assert.Equal(1, Lives(game.lifeHUD));
        Assert.Null(Result);
        // Tapping the same kangoo again is refused, so neither lives nor the counter change.
        Click(kangoo);
        Assert.Equal(1, Lives(game.lifeHUD));
        Assert.Equal(3, game.counter);
        // The second kangoo tap takes the last life and loses.
        TapRisen("kangoo");
        Assert.Equal(0, Result);
    }
}
