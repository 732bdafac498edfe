/*
 * Builds an EvantaiGame scene of four toggle buttons, each with a row of five smaller choice
 * buttons, plus a white background with a colour effect, three big ObjectSequences, a frame and a
 * done button, then plays it by clicking. Toggle clicks a button and runs 0.3 seconds so the
 * panel's move is done before the next click. One test picks a choice on every panel and expects
 * done to end the game with result 1. The other checks that done does nothing before a pick, that
 * only the open panel's button stays clickable, and where buttons and choices sit as panels open
 * and close.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class EvantaiGameTest : GameTest
{
    readonly EvantaiGame game;
    readonly GameObject[][] panels;

    public EvantaiGameTest()
    {
        game = Obj("SCRIPT").AddComponent<EvantaiGame>();
        // panels[b] is the choice row that buttons[b] opens; writing into it fills the game's own
        // arrays, since C# arrays are shared by reference.
        panels = new[] { game.colorSmall, game.formSmall, game.flowerSmall, game.snurSmall };
        for (int b = 0; b < 4; b++)
        {
            game.buttons[b] = Button("button" + b, new Vector3(-8, 3 - 2 * b, 0));
            // Choices sit 1.1 apart from x = -6.5 on their button's row, so choice 0 of row 1
            // rests at (-6.5, 1).
            for (int i = 0; i < 5; i++) panels[b][i] = Button("choice" + b + i, new Vector3(-6.5f + 1.1f * i, 3 - 2 * b, 0), null, 0.8f);
        }
        game.whiteBg = Obj("whiteBg", new Vector3(5, 0, 0));
        game.whiteBg.AddComponent<_2dxFX_Color>();
        game.formBig = Sequence("form", 5).gameObject;
        game.flowerBig = Sequence("flower", 5).gameObject;
        game.snurBig = Sequence("snur", 5).gameObject;
        game.cadru = Obj("cadru");
        game.doneBtn = Button("done", new Vector3(7, -4, 0));
        game.finalEffect = Obj("final", default, Prefabs);
        game.clickEffect = Obj("click", default, Prefabs);
        // One frame lets the game's start-up run before any test clicks.
        EngineHost.Frame();
    }

    void Toggle(int b) { Click(game.buttons[b]); EngineHost.Run(0.3f); }

    float X(GameObject go) => go.transform.position.x;

    [Fact]
    public void PicksFromEachPanelDecorateTheFanAndDoneWins()
    {
        Toggle(0);
        Click(game.colorSmall[2]);
        Toggle(0);
        Assert.Equal(game.colorBig[2], game.whiteBg.GetComponent<_2dxFX_Color>()._Color);
        GameObject[] bigs = { game.formBig, game.flowerBig, game.snurBig };
        // Panel p feeds bigs[p - 1], and choice p is picked, so that big sequence should then show
        // child p.
        for (int p = 1; p < 4; p++)
        {
            Assert.False(bigs[p - 1].activeSelf);
            Toggle(p);
            Click(panels[p][p]);
            Toggle(p);
            Assert.True(bigs[p - 1].activeSelf);
            Assert.True(bigs[p - 1].transform.GetChild(p).gameObject.activeSelf);
            Assert.Equal((uint)p, bigs[p - 1].GetComponent<ObjectSequence>().CurrentChildIndex);
        }
        Click(game.doneBtn);
        Assert.True(RunToEnd(1.5f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void DoneBeforeAPickAndOtherButtonsWhileAPanelIsOutDoNothing()
    {
        Click(game.doneBtn);
        EngineHost.Run(1.5f);
        Assert.Null(Result);
        Toggle(1);
        // Opening panel 1 shifts its button from -8 to -5.4 and choice 0 from -6.5 to -3.9, the
        // same 2.6 move.
        Assert.Equal(-5.4f, X(game.buttons[1]), 3);
        Assert.Equal(-3.9f, X(game.formSmall[0]), 3);
        for (int b = 0; b < 4; b++) Assert.Equal(b == 1, game.buttons[b].GetComponent<BoxCollider2D>().enabled);
        // While panel 1 is out, clicking button 2 leaves it and its choices at rest.
        Toggle(2);
        Assert.Equal(-8f, X(game.buttons[2]), 3);
        Assert.Equal(-6.5f, X(game.flowerSmall[0]), 3);
        Toggle(1);
        Assert.Equal(-8f, X(game.buttons[1]), 3);
        Toggle(2);
        Assert.Equal(-5.4f, X(game.buttons[2]), 3);
        Assert.False(game.buttons[1].GetComponent<BoxCollider2D>().enabled);
        // Button 3 is clicked with no frames run after closing panel 2, and it is still at -8
        // after 0.3 seconds.
        Click(game.buttons[2]);
        Click(game.buttons[3]);
        EngineHost.Run(0.3f);
        Assert.Equal(-8f, X(game.buttons[3]), 3);
        Toggle(3);
        Toggle(3);
        Assert.Equal(-8f, X(game.buttons[3]), 3);
        Assert.Equal(0f, X(game.cadru), 3);
    }
}
