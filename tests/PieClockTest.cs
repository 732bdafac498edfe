/*
 * Tests PieClock with four ovens. Each has a four-step clock holding hour and minute hands, a
 * three-step pie, and a door button with an Animator and a DoorBehavior that refers back to the
 * game. Ready scans for an oven whose isFix and canClickOnOven flags are set and whose door is
 * active. The theory bakes the goal count on easy or medium and records which ovens were used. The
 * other test covers clicks that come too early, too soon or too late.
 */
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PieClockTest : GameTest
{
    readonly PieClock game;
    readonly DoorBehavior[] doors = new DoorBehavior[4];

    public PieClockTest()
    {
        game = Obj("SCRIPT").AddComponent<PieClock>();
        for (int i = 0; i < 4; i++)
        {
            Vector3 at = new Vector3(3 * i - 4, 0, 0);
            game.oven[i] = Obj("oven" + i, at);
            game.clocks[i] = Sequence("clock" + i, 4, at + Vector3.up * 3).gameObject;
            game.hours[i] = Obj("hour" + i, default, game.clocks[i]);
            game.minutes[i] = Obj("minute" + i, default, game.clocks[i]);
            game.pies[i] = Sequence("pie" + i, 3, at).gameObject;
            GameObject door = Button("door" + i, at - Vector3.up * 2);
            game.ovenDoors[i] = door.AddComponent<Animator>();
            doors[i] = door.AddComponent<DoorBehavior>();
            doors[i].animator = game.ovenDoors[i];
            doors[i].reference = game;
        }
        game.burnEffect = Obj("burn", default, Prefabs);
        game.goodEffect = Obj("good", default, Prefabs);
        game.lifeHUD = Lifes(2);
        // One clip serves as background, good and bad sound.
        game.bg = game.goodFX = game.badFX = Clip();
        game.canClick = true;
    }

    ObjectSequence Pie(int i) { return game.pies[i].GetComponent<ObjectSequence>(); }

    [Theory]
    [InlineData(0, 10)]
    [InlineData(1, 15)]
    public void ClicksWhileTheHourHandRestsOnAMarkBakeGoodPiesUntilTheCountWins(int difficulty, int goal)
    {
        DificultyLevel.SelectedDifficulty = difficulty;
        // The difficulty is set before the first frame, which decides which ovens appear. On
        // difficulty 1, door 0 and clock 3 are both active.
        EngineHost.Frame();
        Assert.Equal(difficulty == 1, doors[0].gameObject.activeSelf && game.clocks[3].activeSelf);
        int used = 0;
        for (int baked = 0; baked < goal; baked++)
        {
            int oven = -1;
            Assert.True(EngineHost.RunUntil(() => Ready(out oven), 10f));
            // A bitmask of the ovens used; oven 2 sets bit value 4.
            used |= 1 << oven;
            Click(doors[oven].gameObject);
            // A good bake leaves the pie on step 1. The other test shows step 0 for a raw pie and
            // step 2 for a burnt one.
            Assert.Equal(1u, Pie(oven).CurrentChildIndex);
            // The last pie ends the loop before the wait, so the win can be checked at once.
            if (baked == goal - 1) break;
            Assert.Null(Result);
            // After one second the pie is hidden, and the test resets the door itself with
            // playIdle.
            EngineHost.Run(1f);
            Assert.False(game.pies[oven].activeSelf);
            doors[oven].playIdle();
        }
        Assert.Equal(1, Result);
        // Medium uses all four ovens, 0b1111, and easy uses only ovens 1 and 2, 0b0110.
        Assert.Equal(difficulty == 1 ? 0b1111 : 0b0110, used);
        Assert.Equal(2, Lives(game.lifeHUD));
    }

    bool Ready(out int oven)
    {
        for (oven = 0; oven < 4; oven++)
            if (game.isFix[oven] && game.canClickOnOven[oven] && doors[oven].gameObject.activeSelf) return true;
        return false;
    }

    [Fact]
    public void MistimedClicksLeaveThePieRawOrBurnItAndCostALifeAndRefusedClicksChangeNothing()
    {
        EngineHost.Frame();
        // Before canClickOnOven is set, the click leaves the door up.
        Click(doors[1].gameObject);
        Assert.False(Down(1));
        Assert.True(EngineHost.RunUntil(() => game.canClickOnOven[1], 2f));
        // Once clicks are allowed, this click lowers the door, leaves the pie raw on step 0 and
        // costs a life.
        Click(doors[1].gameObject);
        Assert.True(Down(1));
        Assert.Equal(0u, Pie(1).CurrentChildIndex);
        Assert.Equal(1, Lives(game.lifeHUD));
        // Clicking the lowered door again costs nothing.
        Click(doors[1].gameObject);
        Assert.Equal(1, Lives(game.lifeHUD));
        EngineHost.Run(1f);
        doors[1].playIdle();
        Assert.True(game.pies[1].activeSelf && game.canClickOnOven[1]);
        // Waits for the hand to have turned at least once and to be off a mark, so the next click
        // burns the pie.
        Assert.True(EngineHost.RunUntil(() => game.rotateCounter[1] > 0 && !game.isFix[1], 10f));
        Click(doors[1].gameObject);
        Assert.Equal(2u, Pie(1).CurrentChildIndex);
        Assert.NotNull(GameObject.Find("burn(Clone)"));
        Assert.Equal(0, Result);
    }

    /// <summary>
    /// The door counts as down while its Animator is in the down_usa_cuptor state.
    /// </summary>
    bool Down(int i) { return game.ovenDoors[i].GetCurrentAnimatorStateInfo(0).IsName("down_usa_cuptor"); }
}
