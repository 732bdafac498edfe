using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PipeGameTest : GameTest
{
    readonly PipeGame game;
    readonly ObjectSequence[] cells = new ObjectSequence[3];

    public PipeGameTest()
    {
        // Shapes: 0 straight across, 1 straight up, 2 a bend from the left end up.
        Vector2[][] ends = { new[] { new Vector2(-.5f, 0), new Vector2(.5f, 0) },
            new[] { new Vector2(0, -.5f), new Vector2(0, .5f) }, new[] { new Vector2(-.5f, 0), new Vector2(0, .5f) } };
        GameObject grid = Obj("grid"), row = Obj("row0", default, grid);
        for (int c = 0; c < 3; c++)
        {
            GameObject cell = Button("cell" + c, new Vector3(c, 0, 0), row, .6f);
            for (int s = 0; s < 3; s++)
            {
                GameObject shape = Obj("pipe" + s, cell.transform.position, cell);
                shape.AddComponent<SpriteRenderer>();
                Pipe pipe = shape.AddComponent<Pipe>();
                pipe.colliders = new BoxCollider2D[2];
                for (int e = 0; e < 2; e++)
                    pipe.colliders[e] = Button("end" + e, cell.transform.position + (Vector3)ends[s][e], shape, .2f).GetComponent<BoxCollider2D>();
            }
            cells[c] = cell.AddComponent<ObjectSequence>();
        }
        game = Obj("SCRIPT").AddComponent<PipeGame>();
        game.grid = grid.AddComponent<GridRep>();
        game.GridStart = new GridPoint(0, 0);
        game.maxPipes = 2;
        game.startCollider = Button("start", new Vector3(-.5f, 0, 0), null, .2f).GetComponent<BoxCollider2D>();
        game.endCollider = Button("end", new Vector3(2.5f, 0, 0), null, .2f).GetComponent<BoxCollider2D>();
        game.emptySprites = new Sprite[3];
        game.fullSprites = new Sprite[3];
        for (int s = 0; s < 3; s++)
        {
            game.emptySprites[s] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            game.fullSprites[s] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        }
        GameObject hearts = Obj("hearts");
        hearts.SetActive(false);
        hearts.AddComponent<ParticleSystem>();
        game.hearts = hearts.AddComponent<ParticleSystemCleaner>();
        game.bg = game.clickFX = game.endFX = Clip();
        EngineHost.Frame();
    }

    Sprite SpriteOf(int c) { return cells[c].CurrentChild.GetComponent<SpriteRenderer>().sprite; }

    /// <summary>Clicks the cell until it shows the shape; each click steps one shape, wrapping after the last.</summary>
    int Turn(int c, uint shape)
    {
        int wraps = 0;
        while (cells[c].CurrentChildIndex != shape)
        {
            uint next = cells[c].CurrentChildIndex == 2 ? 0 : cells[c].CurrentChildIndex + 1;
            Click(cells[c].gameObject);
            Assert.Equal(next, cells[c].CurrentChildIndex);
            if (next == 0) wraps++;
        }
        return wraps;
    }

    [Fact]
    public void AStraightChainFromStartToEndFillsAndTheHeartsWin()
    {
        int wraps = 0;
        for (int c = 0; c < 3; c++) wraps += Turn(c, 0);
        Assert.True(wraps > 0);
        Assert.True(game.hearts.gameObject.activeSelf);
        for (int c = 0; c < 3; c++) Assert.Same(game.fullSprites[0], SpriteOf(c));
        Click(cells[1].gameObject);
        Assert.Equal(0u, cells[1].CurrentChildIndex);
        Assert.True(RunToEnd(2f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void ABrokenChainFillsOnlyItsOwnPipesAndDoesNotWin()
    {
        Turn(2, 1);
        Turn(0, 0);
        Turn(1, 0);
        Assert.Same(game.fullSprites[0], SpriteOf(1));
        Assert.Same(game.emptySprites[1], SpriteOf(2));
        EngineHost.Run(2f);
        Assert.False(game.hearts.gameObject.activeSelf);
        Assert.Null(Result);
    }
}
