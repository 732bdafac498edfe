/*
 * Builds two CastleLevel prefabs and drags shapes from the selector onto grid cells to check
 * fitting, lives, restart, and the win after the last level. Level turns each string into a row of
 * cells, and each digit sets that cell's ElementType. It also gives the selector four form slots
 * with matching number counters. Slot finds the active form whose child index plus one equals a
 * type, and Count reads that slot's counter. Drag presses on the form and releases over a cell, or
 * off the grid for null. FillGrid drags each unfilled, non-empty cell's own type onto it, and one
 * drag can fill two cells.
 */
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using Xunit;
using E = CastleElement.ElementType;

public class CastleTest : GameTest
{
    readonly CastleLevelManager manager;

    public CastleTest()
    {
        GameObject script = Obj("SCRIPT"), fx = Obj("goodEffect", default, Prefabs);
        // Kept inactive while the levels and sounds are assigned, then activated so the manager
        // starts with every field set.
        script.SetActive(false);
        manager = script.AddComponent<CastleLevelManager>();
        ObjectSequence big = Sequence("bigShape", 8, default, Prefabs);
        manager.levels = new[] { Level(big, "771", "440"), Level(big, "6666", "7777", "888") };
        // Two domes and two double rectangles side by side, each pair its own group.
        for (int i = 0; i < 8; i++) manager.levels[1].elements[i].elementGroupID = i % 4 / 2;
        fx.AddComponent<ParticleSystem>();
        manager.goodEffect = fx.AddComponent<ParticleSystemCleaner>();
        manager.bg = manager.popFX = manager.goodFX = manager.badFX = manager.restartFX = Clip();
        manager.lifeHUD = Lifes(2);
        manager.restartButton = Button("restart", new Vector3(7, 4, 0));
        script.SetActive(true);
        EngineHost.Frame();
    }

    // A level prefab: rows of cells (a type digit a cell) and a selector of four slots.
    CastleLevel Level(ObjectSequence big, params string[] rows)
    {
        GameObject level = Obj("level", default, Prefabs), grid = Obj("grid", default, level), sel = Obj("selector", default, level);
        grid.AddComponent<GridRep>();
        CastleLevel cl = level.AddComponent<CastleLevel>();
        cl.elements = rows.SelectMany((types, x) =>
        {
            GameObject row = Obj("row", default, grid);
            return types.Select((t, y) =>
            {
                // The row index x steps down and the column index y steps right, 1.5 units apart.
                GameObject cell = Button("cell", new Vector3(1.5f * y, -1.5f * x, 0), row);
                cell.AddComponent<SpriteRenderer>();
                CastleElement ce = cell.AddComponent<CastleElement>();
                // Subtracting '0' from the digit character gives the enum value, so '7' becomes
                // type 7.
                ce.type = (E)(t - '0');
                ce.sprites = new Sprite[9];
                return ce;
            }).ToList();
        }).ToArray();
        cl.selector = sel.AddComponent<CastleElementSelector>();
        // The form slots are stacked at x -6 from y 3 downward in steps of 1.5, and each gets a
        // collider so it can be pressed.
        cl.selector.forme = Enumerable.Range(0, 4).Select(j => Sequence("form", 8, new Vector3(-6, 3 - 1.5f * j, 0), sel)).ToArray();
        cl.selector.numbers = Enumerable.Range(0, 4).Select(j => Sequence("number", 0, default, sel)).ToArray();
        foreach (ObjectSequence form in cl.selector.forme) form.gameObject.AddComponent<BoxCollider2D>();
        cl.bigShapePrefab = big;
        return cl;
    }

    CastleLevel Level() => manager.currentLevel;
    CastleElementSelector Selector => Level().selector;
    CastleElement Cell(int i) => Level().elements[i];
    /// <summary>
    /// Returns -1 when no active form has the type, so Count and Drag need that slot to be active.
    /// </summary>
    int Slot(E type) => System.Array.FindIndex(Selector.forme, f => f.gameObject.activeSelf && f.CurrentChildIndex + 1 == (int)type);
    uint Count(E type) => Selector.numbers[Slot(type)].CurrentChildIndex;

    void Drag(E type, Component target)
    {
        EngineHost.PointAt(Selector.forme[Slot(type)].gameObject);
        EngineHost.MouseDown();
        EngineHost.Frame();
        // A null target releases at (0, -4), off the grid.
        EngineHost.PointAt(target != null ? target.transform.position : new Vector3(0, -4, 0));
        EngineHost.MouseUp();
        EngineHost.Frame();
    }

    int FillGrid()
    {
        int drags = 0;
        foreach (CastleElement ce in Level().elements)
            if (!ce.filled && ce.type != E.EMPTY) { Drag(ce.type, ce); drags++; }
        return drags;
    }

    [Fact]
    public void FittingShapesFillEachGridAndAfterTheLastLevelTheGameIsWon()
    {
        // Level 0 starts with one of each of three shapes, so the fourth slot is hidden.
        Assert.Equal(new uint[] { 1, 1, 1 }, new[] { Count(E.RECT_DOUBLE), Count(E.RECT), Count(E.FLAT_TRIANGLE) });
        Assert.False(Selector.forme[3].gameObject.activeSelf);
        // Three drags complete level 0; after a 1.1 s wait for the level change, five drags
        // complete level 1.
        Assert.Equal(3, FillGrid());
        EngineHost.Run(1.1f);
        Assert.Equal(1, manager.currentLevelIndex);
        Assert.Equal(5, FillGrid());
        Assert.True(RunToEnd(1.5f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void AWrongFitCostsALifeAndTheLastLosesButAnEmptySlotOrAReleaseOffTheGridCostsNothing()
    {
        // A shape that does not fit the cell is refused and costs a life, leaving one of the two.
        Drag(E.RECT, Cell(3));
        Assert.False(Cell(3).filled);
        Assert.Equal(1, Lives(manager.lifeHUD));
        Drag(E.RECT, Cell(2));
        // The rectangle count falls to 0 once the rectangle has been used.
        Assert.Equal(0u, Count(E.RECT));
        // With the count at 0, this drag changes nothing, and neither does releasing a triangle
        // off the grid.
        Drag(E.RECT, Cell(3));
        Drag(E.FLAT_TRIANGLE, null);
        Drag(E.FLAT_TRIANGLE, Cell(4));
        // One triangle fills both cell 3 and cell 4.
        Assert.True(Cell(3).filled && Cell(4).filled);
        Assert.Null(Result);
        Drag(E.RECT_DOUBLE, Cell(2));
        // The next wrong fit takes the last life and loses.
        Assert.Equal(0, Result);
    }

    [Fact]
    public void ARectFillsOneCellOfADoubleAndRestartRebuildsTheLevelUntilItIsDone()
    {
        CastleLevel first = Level();
        Drag(E.RECT, Cell(0));
        // A single rectangle fills only its own half of a double cell.
        Assert.True(Cell(0).filled && !Cell(1).filled);
        Assert.Equal(0u, Count(E.RECT));
        // Restart builds a new level instance with cleared cells and restored counts.
        Click(manager.restartButton);
        Assert.NotSame(first, Level());
        Assert.False(Cell(0).filled);
        Assert.Equal(1u, Count(E.RECT));
        FillGrid();
        CastleLevel done = Level();
        // Once the grid is complete, restart leaves the level as it is.
        Click(manager.restartButton);
        Assert.Same(done, Level());
    }
}
