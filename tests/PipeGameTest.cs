/*
 * Tests PipeGame on small grids of turnable pipe cells. Build places each cell one unit apart with
 * one child per shape, and each shape carries two small end colliders at its ends. Build then
 * gives the game the grid, a start cell at (0, 0), start and end colliders, one empty and one full
 * sprite per shape, and inactive hearts. Turn clicks a cell until it shows the wanted shape,
 * checks that each click steps by one and wraps, and counts the wraps. The tests cover a straight
 * row that fills and wins, a broken chain, and a closed ring.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PipeGameTest : GameTest
{
    // Pipe shapes by their two ends: 0 straight across, 1 straight up, 2 a bend from the left end up.
    static readonly Vector2[][] Row = { new[] { new Vector2(-.5f, 0), new Vector2(.5f, 0) },
        new[] { new Vector2(0, -.5f), new Vector2(0, .5f) }, new[] { new Vector2(-.5f, 0), new Vector2(0, .5f) } };
    PipeGame game;
    ObjectSequence[] cells;

    /// <summary>
    /// A grid of rows x columns cells a unit apart, each able to show every shape, water entering
    /// cell (0, 0) at start and leaving at end.
    /// </summary>
    void Build(int rows, int columns, Vector3 start, Vector3 end, Vector2[][] ends)
    {
        GameObject grid = Obj("grid");
        cells = new ObjectSequence[rows * columns];
        for (int r = 0; r < rows; r++)
        {
            GameObject row = Obj("row" + r, default, grid);
            for (int c = 0; c < columns; c++)
            {
                // Cell c of row r sits at (c, r), so neighbouring ends meet. For example, cell 0's
                // right end at x 0.5 meets cell 1's left end.
                GameObject cell = Button("cell" + c, new Vector3(c, r, 0), row, .6f);
                for (int s = 0; s < ends.Length; s++)
                {
                    GameObject shape = Obj("pipe" + s, cell.transform.position, cell);
                    shape.AddComponent<SpriteRenderer>();
                    Pipe pipe = shape.AddComponent<Pipe>();
                    pipe.colliders = new BoxCollider2D[2];
                    for (int e = 0; e < 2; e++)
                        pipe.colliders[e] = Button("end" + e, cell.transform.position + (Vector3)ends[s][e], shape, .2f).GetComponent<BoxCollider2D>();
                }
                // Cells are stored row by row, so in a 2x2 grid index 3 is row 1, column 1.
                cells[r * columns + c] = cell.AddComponent<ObjectSequence>();
            }
        }
        game = Obj("SCRIPT").AddComponent<PipeGame>();
        game.grid = grid.AddComponent<GridRep>();
        game.GridStart = new GridPoint(0, 0);
        // maxPipes is the last shape index; three shapes give 2.
        game.maxPipes = ends.Length - 1;
        game.startCollider = Button("start", start, null, .2f).GetComponent<BoxCollider2D>();
        game.endCollider = Button("end", end, null, .2f).GetComponent<BoxCollider2D>();
        game.emptySprites = new Sprite[ends.Length];
        game.fullSprites = new Sprite[ends.Length];
        for (int s = 0; s < ends.Length; s++)
        {
            // Every sprite is a separate object, which lets Assert.Same tell empty from full and
            // one shape from another.
            game.emptySprites[s] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            game.fullSprites[s] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        }
        GameObject hearts = Obj("hearts");
        // The hearts start inactive; turning active marks a win.
        hearts.SetActive(false);
        hearts.AddComponent<ParticleSystem>();
        game.hearts = hearts.AddComponent<ParticleSystemCleaner>();
        game.bg = game.clickFX = game.endFX = Clip();
        EngineHost.Frame();
    }

    /// <summary>
    /// The start at x -0.5 meets cell 0's left end, and the end at x 2.5 meets cell 2's right end.
    /// </summary>
    void BuildRow() { Build(1, 3, new Vector3(-.5f, 0, 0), new Vector3(2.5f, 0, 0), Row); }

    Sprite SpriteOf(int c) { return cells[c].CurrentChild.GetComponent<SpriteRenderer>().sprite; }

    /// <summary>Clicks the cell until it shows the shape; each click steps one shape, wrapping after the last.</summary>
    int Turn(int c, uint shape)
    {
        int wraps = 0;
        while (cells[c].CurrentChildIndex != shape)
        {
            // The expected next index wraps to 0 after maxPipes.
            uint next = cells[c].CurrentChildIndex == game.maxPipes ? 0 : cells[c].CurrentChildIndex + 1;
            Click(cells[c].gameObject);
            Assert.Equal(next, cells[c].CurrentChildIndex);
            if (next == 0) wraps++;
        }
        return wraps;
    }

    [Fact]
    public void AStraightChainFromStartToEndFillsAndTheHeartsWin()
    {
        BuildRow();
        int wraps = 0;
        for (int c = 0; c < 3; c++) wraps += Turn(c, 0);
        // At least one cell must have started off shape 0, so the full chain comes about through a
        // click.
        Assert.True(wraps > 0);
        Assert.True(game.hearts.gameObject.activeSelf);
        for (int c = 0; c < 3; c++) Assert.Same(game.fullSprites[0], SpriteOf(c));
        // After the win, a click leaves cell 1 on shape 0.
        Click(cells[1].gameObject);
        Assert.Equal(0u, cells[1].CurrentChildIndex);
        Assert.True(RunToEnd(2f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void ABrokenChainFillsOnlyItsOwnPipesAndTurningTheStartAwayEmptiesThem()
    {
        BuildRow();
        // Cell 2 is turned up first, so the chain from the start reaches only cells 0 and 1.
        Turn(2, 1);
        Turn(0, 0);
        Turn(1, 0);
        Assert.Same(game.fullSprites[0], SpriteOf(1));
        Assert.Same(game.emptySprites[1], SpriteOf(2));
        // Turning cell 0 up breaks its link to the start, and cells 0 and 1 show empty sprites.
        Turn(0, 1);
        Assert.Same(game.emptySprites[0], SpriteOf(1));
        Assert.Same(game.emptySprites[1], SpriteOf(0));
        EngineHost.Run(2f);
        Assert.False(game.hearts.gameObject.activeSelf);
        Assert.Null(Result);
    }

    [Fact]
    public void AChainThatClosesIntoARingBackToTheStartFillsTheRingAndDoesNotWin()
    {
        // Bends from up to right, left to up, left to down and right to down; the water enters
        // the lower left cell from above, where the ring comes back.
        Vector2 l = new Vector2(-.5f, 0), r = new Vector2(.5f, 0), u = new Vector2(0, .5f), d = new Vector2(0, -.5f);
        // The start at (0, 0.5) meets the top end of cell 0. The end at (9, 9) is out of reach, so
        // the grid cannot win.
        Build(2, 2, new Vector3(0, .5f, 0), new Vector3(9, 9, 0), new[] { new[] { u, r }, new[] { l, u }, new[] { l, d }, new[] { r, d } });
        // Water enters cell 0 from above and leaves right into cell 1. Cell 1 sends it up into
        // cell 3, cell 3 sends it left into cell 2, and cell 2 sends it down back to cell 0's top.
        Turn(0, 0);
        Turn(1, 1);
        Turn(3, 2);
        Turn(2, 3);
        // Each cell must show the full sprite of its own shape.
        for (int c = 0; c < 4; c++) Assert.Same(game.fullSprites[cells[c].CurrentChildIndex], SpriteOf(c));
        Assert.False(game.hearts.gameObject.activeSelf);
    }
}
