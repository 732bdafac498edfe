/*
 * Models one cell of a castle picture laid out on a GridRep, where a shape that spans two or three
 * cells gives them the same type and group id along y. A cell becomes filled through fill, which
 * accepts its own type or, for double and triple rectangles, a plain rectangle. Update then
 * spreads the filled state to the partner cells. Sprites are picked by enum value, and the
 * override flag makes a cell show the plain rectangle sprite.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using System;
using UnityEngine;



public class CastleElement : MonoBehaviour
{
    [SerializeField]
    public Sprite[] sprites;
    public enum ElementType
    {
        EMPTY,
        RECT,
        RECT_CRICLE,
        TRIANGLE,
        FLAT_TRIANGLE,
        PACMAN,
        DOME,
        RECT_DOUBLE,
        RECT_TRIPLE
    }

    /// <summary>
    /// Cells of one shape share this id, so neighbours with the same type but another id count as
    /// separate shapes.
    /// </summary>
    public int elementGroupID;

    public ElementType type;

    public bool filled;
    private SpriteRenderer sRenderer;

    private GridRep grid;


    /// <summary>
    /// When set, Update skips all propagation and draws the RECT sprite.
    /// </summary>
    private bool overrideTypeSwitch;

    // Start is called before the first frame update
    void Awake()
    {
        sRenderer = gameObject.GetComponent<SpriteRenderer>();
        // Expects the GridRep on the element's grandparent, two levels up the hierarchy.
        grid = gameObject.transform.parent.parent.gameObject.GetComponent<GridRep>();
    }

    private void Update()
    {
        if (!filled)
        {
            return;
        }

        if (!this.overrideTypeSwitch)
        {
            // For two-cell shapes the cell with the lower y keeps the sprite and the other goes
            // blank. Example: dome cells at y 3 and 4; filling 3 finds no match at y 2, so cell 4
            // is filled and cleared, and cell 4's own pass finds cell 3 below and clears itself.
            if (type == ElementType.DOME || type == ElementType.FLAT_TRIANGLE)
            {
                GridPoint pos = grid.getPositionOfDirectChild(this.gameObject);
                if (pos.y > 0 && grid[pos.x][pos.y - 1].GetComponent<CastleElement>().type == type && grid[pos.x][pos.y - 1].GetComponent<CastleElement>().elementGroupID == elementGroupID)
                {
                    grid[pos.x][pos.y - 1].GetComponent<CastleElement>().filled = true;
                    this.sRenderer.sprite = null;
                }
                else
                {
                    grid[pos.x][pos.y + 1].GetComponent<CastleElement>().sRenderer.sprite = null;
                    grid[pos.x][pos.y + 1].GetComponent<CastleElement>().filled = true;
                }
            }
            // Both cells of a double rectangle get the override, so from then on each draws the
            // RECT sprite.
            if (type == ElementType.RECT_DOUBLE)
            {
                GridPoint pos = grid.getPositionOfDirectChild(this.gameObject);
                if (pos.y > 0 && grid[pos.x][pos.y - 1].GetComponent<CastleElement>().type == type && grid[pos.x][pos.y - 1].GetComponent<CastleElement>().elementGroupID == elementGroupID)
                {
                    grid[pos.x][pos.y - 1].GetComponent<CastleElement>().filled = true;
                    grid[pos.x][pos.y - 1].GetComponent<CastleElement>().overrideTypeSwitch = true;
                    this.overrideTypeSwitch = true;
                    this.filled = true;
                }
                else
                {
                    this.filled = true;
                    this.overrideTypeSwitch = true;
                    grid[pos.x][pos.y + 1].GetComponent<CastleElement>().overrideTypeSwitch = true;
                    grid[pos.x][pos.y + 1].GetComponent<CastleElement>().filled = true;
                }
            }
            if (type == ElementType.RECT_TRIPLE)
            {
                GridPoint pos = grid.getPositionOfDirectChild(this.gameObject);
                GridPoint left = new GridPoint(pos.x, pos.y - 1);
                GridPoint right = new GridPoint(pos.x, pos.y + 1);
                GridPoint left2 = new GridPoint(pos.x, pos.y - 2);
                GridPoint right2 = new GridPoint(pos.x, pos.y + 2);
                // Checks the three windows that can contain this cell: centred on it, starting at
                // it and ending at it. Any match fills all three cells and sets their override.
                if (isSameType(left, pos, right))
                {
                    grid[left.x][left.y].GetComponent<CastleElement>().filled = true;
                    grid[right.x][right.y].GetComponent<CastleElement>().filled = true;
                    this.overrideTypeSwitch = true;
                    grid[left.x][left.y].GetComponent<CastleElement>().overrideTypeSwitch = true;
                    grid[right.x][right.y].GetComponent<CastleElement>().overrideTypeSwitch = true;
                    this.filled = true;
                    
                }
                if (isSameType(pos, right, right2))
                {
                    grid[right.x][right.y].GetComponent<CastleElement>().filled = true;
                    grid[right2.x][right2.y].GetComponent<CastleElement>().filled = true;
                    grid[right.x][right.y].GetComponent<CastleElement>().overrideTypeSwitch = true;
                    grid[right2.x][right2.y].GetComponent<CastleElement>().overrideTypeSwitch = true;
                    this.overrideTypeSwitch = true;
                    this.filled = true;
                }
                if (isSameType(pos, left, left2))
                {
                    grid[left.x][left.y].GetComponent<CastleElement>().filled = true;
                    grid[left2.x][left2.y].GetComponent<CastleElement>().filled = true;
                    grid[left.x][left.y].GetComponent<CastleElement>().overrideTypeSwitch = true;
                    grid[left2.x][left2.y].GetComponent<CastleElement>().overrideTypeSwitch = true;
                    this.overrideTypeSwitch = true;
                    this.filled = true;
                }
            }
            // Cells blanked above keep a null sprite, so only visible cells are refreshed from the
            // array.
            if (this.sRenderer.sprite != null)
            {
                this.sRenderer.sprite = sprites[(int)type];
            }
        }
        else
        {
            this.sRenderer.sprite = sprites[(int)ElementType.RECT];
        }
        
    }

    /// <summary>
    /// Returns true when the cell accepts the shape, and an already filled cell rejects every type.
    /// Update runs at once so partner cells are filled within this call rather than on the next
    /// frame.
    /// </summary>
    public Boolean fill(ElementType fillType)
    {
        
        if (filled)
        {
            return false;
        }

        if (type == fillType)
        {
            filled = true;
            Update();
            return true;
        }

        // A plain rectangle may fill one cell of a double or triple rectangle, and the override
        // makes that cell show as a rectangle.
        if(fillType == ElementType.RECT)
        {
            if(type == ElementType.RECT_DOUBLE || type == ElementType.RECT_TRIPLE)
            {
                this.overrideTypeSwitch = true;
                this.filled = true;
                Update();
                return true;
            }
        }

        return false;
    }

    private bool isSameType(GridPoint leftP, GridPoint centerP, GridPoint rightP)
    {
        // Existence is checked first because the windows reach up to two cells past this one on
        // either side.
        if (!grid.Exists(leftP) || !grid.Exists(centerP) || !grid.Exists(rightP))
        {
            return false;
        }
        CastleElement leftE = grid[leftP.x][leftP.y].GetComponent<CastleElement>();
        CastleElement centerE = grid[centerP.x][centerP.y].GetComponent<CastleElement>();
        CastleElement rightE = grid[rightP.x][rightP.y].GetComponent<CastleElement>();

        if (leftE.elementGroupID != centerE.elementGroupID || leftE.elementGroupID != rightE.elementGroupID)
        {
            return false;
        }


        if (leftE.type != centerE.type || leftE.type != rightE.type)
        {
            return false;
        }

        return true;
    }
}
