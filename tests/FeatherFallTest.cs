/*
 * Builds a FeatherFall scene with a kinematic catcher, a six-kind feather prefab, three asked
 * kinds with number sequences, three rows of nine small feather icons and a three-life HUD, then
 * plays it by holding arrow keys. The helpers read the state back from the ObjectSequences: Asked
 * is the shown number plus one, Caught counts the active icons in a row, and Good says whether a
 * feather's kind still has room. RunUntil calls Steer once per frame, and Steer presses or
 * releases keys toward a goal. One test catches only good feathers to win; the other catches bad
 * ones to lose every life.
 */
using System;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using static UnityEngine.EngineHost;
using Xunit;

public class FeatherFallTest : GameTest
{
    readonly FeatherFall game;
    readonly Transform catcher;
    GameObject[][] rows;

    public FeatherFallTest()
    {
        game = Obj("SCRIPT").AddComponent<FeatherFall>();
        game.aiurel = Obj("aiurel", new Vector3(0, -4, 0));
        catcher = game.aiurel.transform;
        game.aiurel.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1);
        game.aiurel.AddComponent<Rigidbody2D>().isKinematic = true;
        var hitBox = game.aiurel.AddComponent<AiurelHitBoxAndAnimControler>();
        hitBox.mainReference = game;
        hitBox.animator = game.animator = game.aiurel.AddComponent<Animator>();
        game.arrows = new[] { Obj("left_arrow"), Obj("right_arrow") };
        game.featherPrefab = Sequence("feather", 6, default, Prefabs).gameObject;
        var box = game.featherPrefab.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, 0.5f);
        box.isTrigger = true;
        game.effectPrefab = Obj("effect", default, Prefabs);
        game.lifeHUD = Lifes(3);
        for (int i = 0; i < 3; i++)
        {
            game.numbers[i] = Sequence("number" + i, 9).gameObject;
            game.mainSmallFeathers[i] = Sequence("asked" + i, 6).gameObject;
        }
        rows = new GameObject[3][];
        for (int i = 0; i < 3; i++) rows[i] = Enumerable.Range(0, 9).Select(j => Sequence("small" + i + j, 6).gameObject).ToArray();
        game.smallFeathers0 = rows[0];
        game.smallFeathers1 = rows[1];
        game.smallFeathers2 = rows[2];
        Frame();
    }

    static uint Shown(GameObject seq) { return seq.GetComponent<ObjectSequence>().CurrentChildIndex; }
    int Caught(int i) { return rows[i].Count(s => s.activeSelf); }
    /// <summary>
    /// Number sequences have nine children, so asked counts run 1 to 9; a shown index of 2 means
    /// three feathers wanted.
    /// </summary>
    int Asked(int i) { return (int)Shown(game.numbers[i]) + 1; }
    /// <summary>
    /// For example, if kind 4 is asked twice and two are caught in that row, a kind-4 feather is no
    /// longer good.
    /// </summary>
    bool Good(GameObject f) { return Enumerable.Range(0, 3).Any(i => Shown(game.mainSmallFeathers[i]) == Shown(f) && Caught(i) < Asked(i)); }

    /// <summary>Walks under the lowest feather it wants and steps away from a low one it doesn't.</summary>
    bool Steer(Func<GameObject, bool> wanted)
    {
        // Only falling clones above y -3.6 count, lowest first, so FirstOrDefault gives the one
        // nearest the catcher at y -4.
        var falling = UnityEngine.Object.FindObjectsOfType<ObjectSequence>().Select(s => s.gameObject)
            .Where(f => f.name == "feather(Clone)" && f.transform.position.y > -3.6f).OrderBy(f => f.transform.position.y).ToList();
        float x = catcher.position.x;
        // danger is the lowest unwanted feather below y -1 and within 1.3 of the catcher's x.
        GameObject target = falling.FirstOrDefault(wanted), danger = falling.FirstOrDefault(f => !wanted(f) && f.transform.position.y < -1 && Mathf.Abs(f.transform.position.x - x) < 1.3f);
        float goal = target != null ? target.transform.position.x : x;
        float away = danger != null && danger.transform.position.x > x ? -3 : 3;
        // Stepping 3 away must stay inside -8.1 to 5.3; a catcher at x 4 with danger to its left
        // would reach 7, so it goes to 1 instead.
        if (danger != null) goal = x + (x + away < -8.1f || x + away > 5.3f ? -away : away);
        // Neither key is held once the catcher is within 0.05 of the goal.
        Hold(KeyCode.LeftArrow, goal < x - 0.05f);
        Hold(KeyCode.RightArrow, goal > x + 0.05f);
        return Result != null;
    }

    [Fact]
    public void CatchingTheAskedCountOfEachKindWins()
    {
        Assert.True(RunUntil(() => Steer(Good), 120));
        Assert.Equal(1, Result);
        for (int i = 0; i < 3; i++) Assert.Equal(Asked(i), Caught(i));
        Assert.False(game.aiurel.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void EachFeatherOfAnotherKindCostsALifeAndTheLastLoses()
    {
        // The first run stops at the first lost life, so the next check sees that a bad catch adds
        // no small icons.
        Assert.True(RunUntil(() => Steer(f => !Good(f)) || Lives(game.lifeHUD) < 3, 60));
        Assert.Equal(0, rows.Sum(r => r.Count(s => s.activeSelf)));
        Assert.True(RunUntil(() => Steer(f => !Good(f)), 120));
        Assert.Equal(0, Result);
    }
}
