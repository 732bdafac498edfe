/*
 * Builds an IndianCopy scene of four clothing slots, each with a button, a row of five piece
 * buttons and two five-child sequences, one for Aiurel and one for the Indian model, plus two
 * lives. Toggle clicks a slot's button and waits 0.15 seconds. The win test picks in each slot the
 * piece whose index matches the model's shown child. The loss test checks that check without a
 * pick costs nothing, a mismatch costs a life, a repeated check is refused, and the last life ends
 * the game with 0.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class IndianCopyTest : GameTest
{
    readonly IndianCopy game;
    readonly GameObject[][] pieces;

    public IndianCopyTest()
    {
        game = Obj("SCRIPT").AddComponent<IndianCopy>();
        pieces = new[] { game.blouseSmall, game.pantsSmall, game.facePaintSmall, game.decorationSmall };
        string[] kinds = { "bluza", "pantaloni", "fata", "pana" };
        for (int s = 0; s < 4; s++)
        {
            game.buttons[s] = Button("button" + s, new Vector3(3, 3 - 2 * s, 0));
            for (int i = 0; i < 5; i++) pieces[s][i] = Button(kinds[s] + i, new Vector3(4 + 0.9f * i, 3 - 2 * s, 0), null, 0.8f);
            game.Aiurel[s] = Sequence("aiurel" + s, 5, new Vector3(-6, 0, 0)).gameObject;
            game.Indian[s] = Sequence("indian" + s, 5, new Vector3(-2, 0, 0)).gameObject;
        }
        game.whiteBg = Obj("whiteBg", new Vector3(6, 0, 0));
        game.doneBtn = Button("check", new Vector3(-7, -4, 0));
        game.bigEffPos = Obj("effPos");
        game.lifeHUD = Lifes(2);
        game.finalEffect = Obj("final", default, Prefabs);
        game.clickEffect = Obj("click", default, Prefabs);
        EngineHost.Frame();
    }

    static uint Index(GameObject go) => go.GetComponent<ObjectSequence>().CurrentChildIndex;

    void Toggle(int s) { Click(game.buttons[s]); EngineHost.Run(0.15f); }

    [Fact]
    public void DressingAiurelLikeTheModelWinsAtCheck()
    {
        for (int s = 0; s < 4; s++)
        {
            Assert.False(game.Aiurel[s].activeSelf);
            Toggle(s);
            // The model's shown child picks the matching piece, so a model showing child 3 means
            // pieces[s][3].
            Click(pieces[s][Index(game.Indian[s])]);
            Toggle(s);
            Assert.True(game.Aiurel[s].activeSelf);
            Assert.Equal(Index(game.Indian[s]), Index(game.Aiurel[s]));
        }
        Click(game.doneBtn);
        Assert.True(RunToEnd(2f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void AMismatchCostsALifeACheckWithoutANewPickIsRefusedAndTheLastLoses()
    {
        // Check before any pick leaves both lives.
        Click(game.doneBtn);
        Assert.Equal(2, Lives(game.lifeHUD));
        Toggle(0);
        Assert.False(game.buttons[1].GetComponent<BoxCollider2D>().enabled);
        // (index + 1) % 5 always differs from the model's index; for a model showing 4 it is piece
        // 0.
        Click(pieces[0][(Index(game.Indian[0]) + 1) % 5]);
        Click(game.doneBtn);
        Assert.Equal(1, Lives(game.lifeHUD));
        // A second check with no new pick costs no life.
        Click(game.doneBtn);
        Assert.Equal(1, Lives(game.lifeHUD));
        Assert.Null(Result);
        // (index + 2) % 5 is another wrong piece, different from the last, so this check counts
        // and takes the last life.
        Click(pieces[0][(Index(game.Indian[0]) + 2) % 5]);
        Click(game.doneBtn);
        Assert.Equal(0, Result);
    }
}
