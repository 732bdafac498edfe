/*
 * Tests PawsGame across three stages whose backgrounds and sets lie 20 units apart. Two good paws
 * sit one in each of the first two stages under a shared holder, and a bad paw with six frame
 * children sits under a BadPaws holder. The camera carries an EDUCam, and there are two lives. The
 * tests check that each good paw advances the stage and moves the camera, that repeated or
 * mid-move clicks change nothing, and that each bad paw click costs a life until the game is lost.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PawsGameTest : GameTest
{
    readonly PawsGame game;
    readonly GameObject[] goodPaws = new GameObject[2];
    readonly GameObject badPaw;

    public PawsGameTest()
    {
        GameObject[] backgrounds = new GameObject[3], sets = new GameObject[3];
        GameObject goodHolder = Obj("goodPaws");
        for (int i = 0; i < 3; i++)
        {
            backgrounds[i] = Obj("background" + i, new Vector3(20 * i, 0, 0));
            sets[i] = Obj("set" + i, new Vector3(20 * i, 0, 0));
            // Good paw i sits at x 20i + 3, inside stage i.
            if (i < 2) goodPaws[i] = Button("goodPaw" + i, new Vector3(20 * i + 3, 1, 0), goodHolder);
        }
        GameObject badHolder = Obj("badPaws");
        badPaw = Button("badPaw", new Vector3(-3, -2, 0), badHolder);
        // The frame children exist before the ObjectSequence is added, which the bad paw's
        // sequence needs.
        for (int f = 0; f < 6; f++) Obj("frame" + f, default, badPaw);
        badPaw.AddComponent<ObjectSequence>();
        game = Obj("SCRIPT").AddComponent<PawsGame>();
        game.badPawholder = badHolder.AddComponent<BadPaws>();
        game.goodPawHolder = goodHolder;
        game.backgrounds = backgrounds;
        game.sets = sets;
        game.myCamera = Cam.gameObject.AddComponent<EDUCam>();
        game.lifeHUD = Lifes(2);
        game.vortexEffect = Obj("vortex", default, Prefabs);
        EngineHost.Frame();
    }

    [Fact]
    public void EachGoodPawMovesTheCameraOnAndTheLastStageWins()
    {
        // The next stage's set starts out inactive.
        Assert.False(game.sets[1].activeSelf);
        Click(goodPaws[0]);
        // After 2.1 seconds the stage is 1, the camera is at x 20 to three decimals, and the
        // previous set is hidden.
        EngineHost.Run(2.1f);
        Assert.Equal(1, game.currentStage);
        Assert.Equal(20f, Cam.transform.position.x, 3);
        Assert.False(game.sets[0].activeSelf);
        Click(goodPaws[1]);
        EngineHost.Run(2.1f);
        Assert.Equal(2, game.currentStage);
        Assert.True(RunToEnd(3f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void AUsedPawAndAClickDuringTheMoveChangeNothing()
    {
        Click(goodPaws[0]);
        // The second click comes while the camera is still moving.
        Click(goodPaws[0]);
        EngineHost.Run(2.1f);
        Assert.Equal(1, game.currentStage);
        // The paw already used is clicked again at stage 1 and leaves the stage unchanged.
        Click(goodPaws[0]);
        EngineHost.Run(2.1f);
        Assert.Equal(1, game.currentStage);
    }

    [Fact]
    public void EveryBadPawClickCostsALifeAndTheLastLoses()
    {
        Click(badPaw);
        Assert.Null(Result);
        Assert.Equal(1, Lives(game.lifeHUD));
        Click(badPaw);
        Assert.Equal(0, Result);
    }
}
