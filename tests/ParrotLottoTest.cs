/*
 * Tests ParrotLotto at a chosen difficulty. Build fills nine card rows of five 20-picture
 * sequences, each child with an outline. It gives the lower half cards colliders and adds a parrot
 * Animator driven by ParrotBehavior, an effect prefab and two lives. Card waits for the blinking
 * upper card, reads its picture and the number beneath it, and picks an active lower card whose
 * picture and number circle match or not as asked. The tests cover five right cards winning, a
 * wrong card costing one life per round, and medium needing both picture and number.
 */
using System.Linq;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ParrotLottoTest : GameTest
{
    ParrotLotto game;
    ParrotBehavior behavior;

    void Build(int difficulty)
    {
        // The difficulty is static and is set before the component is added and the first frame
        // runs.
        DificultyLevel.SelectedDifficulty = difficulty;
        game = Obj("SCRIPT").AddComponent<ParrotLotto>();
        GameObject[][] rows = { game.fullCardUp, game.halfCardUp, game.numbersUpperUp, game.circlesUpperUp, game.numbersUpperDown,
            game.circlesUpperDown, game.numbersDown, game.halfCardDown, game.circlesDown };
        for (int a = 0; a < rows.Length; a++)
            for (int i = 0; i < 5; i++)
            {
                // Row a sits at y 4 - a, and card i sits at x 2i - 4, which gives -4, -2, 0, 2 and
                // 4.
                ObjectSequence s = Sequence("row" + a + "_" + i, 20, new Vector3(2 * i - 4, 4 - a, 0));
                foreach (Transform c in s.transform) c.gameObject.AddComponent<_2dxFX_Outline>();
                rows[a][i] = s.gameObject;
            }
        foreach (GameObject card in game.halfCardDown) card.AddComponent<BoxCollider2D>();
        game.parrot = Obj("parrot").AddComponent<Animator>();
        behavior = game.parrot.gameObject.AddComponent<ParrotBehavior>();
        behavior.parrot = game.parrot;
        game.effect = Obj("effect", default, Prefabs);
        game.lifeHUD = Lifes(2);
        EngineHost.Frame();
    }

    static uint Shown(GameObject o) { return o.GetComponent<ObjectSequence>().CurrentChildIndex; }
    static bool Blinking(GameObject o) { return o.GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled; }

    /// <summary>A shown card whose picture (and number circle beneath it) match the blinking card's or not.</summary>
    GameObject Card(bool picture, bool number)
    {
        // Waits up to one second with no assertion. If nothing blinks by then, the First call
        // below throws.
        EngineHost.RunUntil(() => game.halfCardUp.Any(Blinking), 1f);
        GameObject up = game.halfCardUp.First(Blinking);
        // The number under the blinking card comes from the numbersUpperUp sequence at the same
        // index in its row.
        uint num = Shown(game.numbersUpperUp[System.Array.IndexOf(game.halfCardUp, up)]);
        // A lower card's number circle is found by equal x position. Comparing each match with the
        // wanted flag lets Card(false, true) return a card with a different picture and the same
        // number.
        return game.halfCardDown.First(c => c.activeSelf && (Shown(c) == Shown(up)) == picture
            && (Shown(game.circlesDown.First(o => o.transform.position.x == c.transform.position.x)) == num) == number);
    }

    [Fact]
    public void FiveRightCardsWinAndTheParrotGoesBackToIdle()
    {
        Build(DificultyLevel.EASY);
        for (int r = 0; r < 5; r++)
        {
            GameObject card = Card(true, true);
            Click(card);
            Assert.False(card.activeSelf);
            Assert.True(game.parrot.GetCurrentAnimatorStateInfo(0).IsName("good_papagal"));
            // The test returns the parrot to idle itself by calling backToIdle, then checks the
            // state changed.
            behavior.backToIdle();
            Assert.True(game.parrot.GetCurrentAnimatorStateInfo(0).IsName("idle_papagal"));
            // After 1.6 seconds the r-th full card in the upper row is shown.
            EngineHost.Run(1.6f);
            Assert.True(game.fullCardUp[r].activeSelf);
        }
        Assert.Null(Result);
        Assert.True(RunToEnd(1.1f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void AWrongCardCostsALifeOnceARoundAndTheLastLifeLoses()
    {
        Build(DificultyLevel.EASY);
        GameObject wrong = Card(false, true);
        Click(wrong);
        // Clicking the same wrong card twice costs only one life.
        Click(wrong);
        Assert.Equal(1, Lives(game.lifeHUD));
        Click(Card(true, true));
        // After the right card has been taken, a click on any remaining card in that round costs
        // nothing.
        Click(game.halfCardDown.First(c => c.activeSelf));
        Assert.Equal(1, Lives(game.lifeHUD));
        EngineHost.Run(1.6f);
        Click(Card(false, true));
        Assert.Equal(0, Lives(game.lifeHUD));
        // The last life is gone, but the result stays unset for 1.4 seconds and is 0 within 0.2
        // seconds more.
        EngineHost.Run(1.4f);
        Assert.Null(Result);
        Assert.True(RunToEnd(0.2f));
        Assert.Equal(0, Result);
    }

    [Fact]
    public void OnMediumOnlyTheCardWithBothPictureAndNumberCounts()
    {
        Build(DificultyLevel.MEDIUM);
        // On medium, a card with the right picture but the wrong number costs a life.
        Click(Card(true, false));
        Assert.Equal(1, Lives(game.lifeHUD));
        GameObject right = Card(true, true);
        Click(right);
        Assert.False(right.activeSelf);
        EngineHost.Run(1.6f);
        Click(Card(false, true));
        Assert.Equal(0, Lives(game.lifeHUD));
        Assert.True(RunToEnd(1.1f));
        Assert.Equal(0, Result);
    }
}
