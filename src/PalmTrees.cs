/*
 * Runs a counting game made of rounds. Each round picks a column and a target tree count,
 * announces them with two voice clips played back to back, and then lets the player select the
 * palm-tree button and tap cells in that column to grow or remove trees. Start wires every
 * clickable object to a handler and calls doGame, which leads through playSound, playSecond and
 * click before input opens. treePlace keeps each column's count, its list of placed cells and its
 * displayed number in step, and check compares the shown number with the target. Five correct
 * checks end with die(1), and running out of lives ends with die(0).
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Common;
using System;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;

public class PalmTrees : MainGameScript
{
    /// <summary>
    /// One number display and one check button per column, both indexed by column number and hidden
    /// until a tree is placed in that column.
    /// </summary>
    public GameObject[] numbers = new GameObject[5];
    public GameObject[] checkBtns = new GameObject[5];

    /// <summary>
    /// Clickable cells, one array per column; cell j lines up with tree j in the matching treeColN
    /// array, so both arrays are read with the same index.
    /// </summary>
    public GameObject[] col0 = new GameObject[5];
    public GameObject[] col1 = new GameObject[5];
    public GameObject[] col2 = new GameObject[5];
    public GameObject[] col3 = new GameObject[5];
    public GameObject[] col4 = new GameObject[5];

    /// <summary>
    /// Trees shown on the cells; Start hides them at zero scale and grow scales them up.
    /// </summary>
    public GameObject[] treeCol0 = new GameObject[5];
    public GameObject[] treeCol1 = new GameObject[5];
    public GameObject[] treeCol2 = new GameObject[5];
    public GameObject[] treeCol3 = new GameObject[5];
    public GameObject[] treeCol4 = new GameObject[5];

    public GameObject soundReplayBtn;
    public GameObject palmTreeBtn;

    /// <summary>
    /// Voice prompts: firstSound is indexed by the chosen column and secondSound by the zero-based
    /// target count, and they are played in that order.
    /// </summary>
    public AudioClip[] firstSound = new AudioClip[5];
    public AudioClip[] secondSound = new AudioClip[5];

    /// <summary>
    /// Filled in Start with col0..col4 and treeCol0..treeCol4 so that loops can reach a column by
    /// its number.
    /// </summary>
    private List<GameObject[]> allCol = new List<GameObject[]>();
    private List<GameObject[]> allTree = new List<GameObject[]>();

    /// <summary>
    /// canClick opens once both prompts have finished; canClickOnPlace follows the palm-tree
    /// button's selected state, and isSelected holds that toggle.
    /// </summary>
    private bool canClick;
    private bool canClickOnPlace;
    private bool isSelected;

    /// <summary>
    /// Kept across rounds, while the tree-count randomizer is rebuilt in every doGame call.
    /// </summary>
    private Randomizer colRand = new Randomizer(0, 4);
    private int colNr, treeNr;

    /// <summary>
    /// Trees currently placed in each column; these counts and the lists below are never reset
    /// between rounds.
    /// </summary>
    private int placedTreesCol0;
    private int placedTreesCol1;
    private int placedTreesCol2;
    private int placedTreesCol3;
    private int placedTreesCol4;

    /// <summary>
    /// Cells holding a tree, kept per column, used to tell a placing tap from a removing tap.
    /// </summary>
    private List<GameObject> placedTrees0 = new List<GameObject>();
    private List<GameObject> placedTrees1 = new List<GameObject>();
    private List<GameObject> placedTrees2 = new List<GameObject>();
    private List<GameObject> placedTrees3 = new List<GameObject>();
    private List<GameObject> placedTrees4 = new List<GameObject>();

    public LifeHUD lifeHUD;

    /// <summary>
    /// False until the first accepted cell tap; a wrong check clears it, so another cell tap is
    /// needed before checking again.
    /// </summary>
    private bool canClickOnCheck;

    /// <summary>
    /// Cells already penalized this round, so tapping the same cell again costs no further life;
    /// emptied in doGame.
    /// </summary>
    private List<GameObject> clickedAlready = new List<GameObject>();

    /// <summary>
    /// Counts correct checks; the fifth one ends the game.
    /// </summary>
    private int rounds;

    #region SOUND VARIABLES
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    private SoundClip bgClip;
    private SoundClip[] allFirst = new SoundClip[5];
    private SoundClip[] allSecond = new SoundClip[5];
    private AudibleSound curSound0, curSound1;
    public GameObject dustEffect;
    #endregion

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;

    void Start()
    {
        #region SOUND INITIALISATION
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, LayerList.BACKGROUND);
        goodFXClip = sManager.addSound(goodFX, LayerList.SFX);
        badFXClip = sManager.addSound(badFX, LayerList.SFX);
        clickFXClip = sManager.addSound(clickFX, LayerList.SFX);

        // Background music is kept quiet under the voice layer and loops for the whole game.
        sManager.getLayerByName(LayerList.BACKGROUND).Volume = .126f;
        sManager.Play(bgClip).loop = true;

        // Both voice arrays are registered on the voice layer, so firstSound and secondSound each
        // need five entries.
        for(int i = 0; i < 5; i++)
        {
            allFirst[i] = sManager.addSound(firstSound[i], LayerList.VOICE);
            allSecond[i] = sManager.addSound(secondSound[i], LayerList.VOICE);
        }
        #endregion

        allCol.Add(col0);
        allCol.Add(col1);
        allCol.Add(col2);
        allCol.Add(col3);
        allCol.Add(col4);

        allTree.Add(treeCol0);
        allTree.Add(treeCol1);
        allTree.Add(treeCol2);
        allTree.Add(treeCol3);
        allTree.Add(treeCol4);

        // Check buttons and number displays start hidden; treePlace shows a column's pair when its
        // first tree appears.
        for (int i = 0; i < 5; i++)
        {
            checkBtns[i].AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(check);
            checkBtns[i].SetActive(false);
            numbers[i].SetActive(false);

            for (int j = 0; j < 5; j++)
            {
                // Every cell gets the same treePlace handler, which works out the column from the
                // cell's name and the round's colNr.
                allCol[i][j].AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(treePlace);

                // Trees start at zero scale so that grow can tween them up from nothing.
                allTree[i][j].transform.localScale = new Vector3(0, 0, 0);
                allTree[i][j].SetActive(false);
            }
        }

        soundReplayBtn.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(reloadSound);
        palmTreeBtn.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(selectTree);

        doGame();
    }

    /// <summary>
    /// Starts a round: it clears the outline, draws the column and the zero-based tree count,
    /// forgets last round's penalized cells and begins the prompts. Example: colNr 2 and treeNr 3
    /// mean four trees in column 2, announced with firstSound[2] and then secondSound[3].
    /// </summary>
    void doGame()
    {
        palmTreeBtn.GetComponent<_2dxFX_Outline>().enabled = false;
        colNr = colRand.getRandom();

        Randomizer treeRand = new Randomizer(0, 4);
        treeNr = treeRand.getRandom();

        Debug.Log("coloana: " + (colNr+1) + "; nr copaci: " + (treeNr+1));

        clickedAlready = new List<GameObject>();

        playSound();
    }

    /// <summary>
    /// Replays both prompts from the start while input is open; canClick is cleared so input stays
    /// closed until click runs again at the end of the second clip.
    /// </summary>
    void reloadSound(GameObject targetGameObject, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {
            if (canClick)
            {
                sManager.StopAll();
                canClick = false;
                Invoke("playSecond", sManager.Play(allFirst[colNr]).Sound.Length);
            }
        }
    }

    /// <summary>
    /// Stops anything still playing, plays the column clip and schedules playSecond after the
    /// clip's length in seconds.
    /// </summary>
    void playSound()
    {
        sManager.StopAll();
        Invoke("playSecond", sManager.Play(allFirst[colNr]).Sound.Length);
    }

    /// <summary>
    /// Plays the count clip, then schedules click after its length, so input opens only when both
    /// prompts are done.
    /// </summary>
    void playSecond()
    {
        sManager.StopAll();
        Invoke("click", sManager.Play(allSecond[treeNr]).Sound.Length);
    }

    void click()
    {
        canClick = true;
    }

    void check(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {
            if (canClickOnCheck)
            {
                // The button's position in checkBtns gives the column being checked.
                int i = Array.IndexOf<GameObject>(checkBtns, target);
                // Cleared before the result is known so that a double tap checks only once.
                canClickOnCheck = false;

                // CurrentChildIndex holds the placed count minus one (see treePlace), so it
                // matches the zero-based treeNr: three trees show index 2 and pass when treeNr is
                // 2.
                if (numbers[i].GetComponent<ObjectSequence>().CurrentChildIndex == treeNr)
                {
                    Debug.Log("ok");
                    sManager.Play(goodFXClip);

                    palmTreeBtn.GetComponent<_2dxFX_Outline>().enabled = false;

                    // For a solved column the check button hides, and input closes until the next
                    // round's prompts finish.
                    target.SetActive(false);
                    canClick = false;
                    canClickOnPlace = false;

                    // Unhooking treePlace from every cell of this column freezes its trees; a new
                    // delegate for the same method and target removes the existing one.
                    for (int j = 0; j < allCol[i].Length; j++)
                    {
                        allCol[i][j].GetComponent<MouseEventSystem>().MouseEvent -= new GenericMouseEvent<GameObject>.MouseDelegate(treePlace);
                    }

                    // Leaves time for the good sound to play before the next round.
                    Invoke("reloadGame", 1.5f);
                }
                else
                {
                    // A wrong count costs a life; at zero lives the game ends with die(0).
                    if (lifeHUD.decreaseLifes() == 0)
                    {
                        Debug.Log("end game bad");
                        die(0);
                    }
                    else
                    {
                        Debug.Log("bad hit");
                        sManager.Play(badFXClip);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts a solved round, then either ends the game after five rounds or starts another.
    /// </summary>
    void reloadGame()
    {
        rounds++;

        if (rounds == 5)
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else
        {
            // Cleared here and drawn again in doGame.
            colNr = 0;
            treeNr = 0;

            canClickOnCheck = true;
            // The palm-tree button starts the round unselected; doGame also removes its outline.
            isSelected = false;

            doGame();
        }
    }

    /// <summary>
    /// Toggles placement mode, and only once the prompts have finished. Selecting outlines the
    /// button and lets cell taps through, and tapping again turns both off.
    /// </summary>
    void selectTree(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {
            if (canClick)
            {
                if (!isSelected)
                {
                    isSelected = true;
                    target.GetComponent<_2dxFX_Outline>().enabled = true;

                    canClickOnPlace = true;
                }
                else
                {
                    isSelected = false;
                    target.GetComponent<_2dxFX_Outline>().enabled = false;

                    canClickOnPlace = false;
                }
            }
        }
    }

    /// <summary>
    /// Handles a cell tap while placement mode is on. A cell whose name matches the round's column
    /// toggles a tree: an empty cell gains one and the count rises, and a filled cell loses it and
    /// the count falls. Any other cell is a miss that costs a life once per round.
    /// </summary>
    void treePlace(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {
            if (canClickOnPlace && !clickedAlready.Contains(target))
            {
                int i = 0;
                // The click sound plays for hits and misses alike.
                sManager.Play(clickFXClip);
                // Each branch needs both the colour substring in the cell's name and the round's
                // column number; the five branches differ only in which arrays and counters they
                // use.
                if (target.name.Contains("roz") && colNr == 0)
                {
                    // Index of the tapped cell in its column, used both to pick its tree and to
                    // choose grow's scale.
                    i = Array.IndexOf<GameObject>(col0, target);

                    if (!placedTrees0.Contains(target))
                    {
                        // The display is shown first; the count test below always passes here,
                        // because a column has five cells and only cells not yet in placedTrees0
                        // reach it.
                        treeCol0[i].SetActive(true);
                        numbers[0].SetActive(true);
                        checkBtns[0].SetActive(true);

                        if (placedTreesCol0 < 5)
                        {
                            // The display index is set before the increment, so it equals count
                            // minus one: the first tree shows index 0 and the second index 1.
                            numbers[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)placedTreesCol0;
                            placedTreesCol0++;
                            placedTrees0.Add(target);
                            grow(i, treeCol0[i]);
                        }
                    }
                    else
                    {
                        // On removal the count drops and the display goes back to count minus one,
                        // or it hides along with its check button when the column is empty.
                        // Example: from 3 trees, one removal leaves a count of 2 and index 1.
                        placedTreesCol0--;
                        if (placedTreesCol0 < 1)
                        {
                            numbers[0].SetActive(false);
                            checkBtns[0].SetActive(false);
                        }
                        else
                            numbers[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(placedTreesCol0 - 1);
                        placedTrees0.Remove(target);
                        // The tree shrinks to zero scale but stays active, so a later tap can grow
                        // it again.
                        treeCol0[i].transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear);
                    }
                }
                else if (target.name.Contains("verde") && colNr == 1)
                {
                    i = Array.IndexOf<GameObject>(col1, target);

                    if (!placedTrees1.Contains(target))
                    {
                        treeCol1[i].SetActive(true);
                        numbers[1].SetActive(true);
                        checkBtns[1].SetActive(true);

                        if (placedTreesCol1 < 5)
                        {
                            numbers[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)placedTreesCol1;
                            placedTreesCol1++;
                            placedTrees1.Add(target);
                            grow(i, treeCol1[i]);
                        }
                    }
                    else
                    {
                        placedTreesCol1--;
                        if (placedTreesCol1 < 1)
                        {
                            numbers[1].SetActive(false);
                            checkBtns[1].SetActive(false);
                        }
                        else
                            numbers[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(placedTreesCol1 - 1);
                        placedTrees1.Remove(target);
                        treeCol1[i].transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear);
                    }
                }
                else if (target.name.Contains("orange") && colNr == 2)
                {
                    i = Array.IndexOf<GameObject>(col2, target);

                    if (!placedTrees2.Contains(target))
                    {
                        treeCol2[i].SetActive(true);
                        numbers[2].SetActive(true);
                        checkBtns[2].SetActive(true);

                        if (placedTreesCol2 < 5)
                        {
                            numbers[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)placedTreesCol2;
                            placedTreesCol2++;
                            placedTrees2.Add(target);
                            grow(i, treeCol2[i]);
                        }
                    }
                    else
                    {
                        placedTreesCol2--;
                        if (placedTreesCol2 < 1)
                        {
                            numbers[2].SetActive(false);
                            checkBtns[2].SetActive(false);
                        }
                        else
                            numbers[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(placedTreesCol2 - 1);
                        placedTrees2.Remove(target);
                        treeCol2[i].transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear);
                    }
                }
                else if (target.name.Contains("blue") && colNr == 3)
                {
                    i = Array.IndexOf<GameObject>(col3, target);

                    if (!placedTrees3.Contains(target))
                    {
                        treeCol3[i].SetActive(true);
                        numbers[3].SetActive(true);
                        checkBtns[3].SetActive(true);

                        if (placedTreesCol3 < 5)
                        {
                            numbers[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)placedTreesCol3;
                            placedTreesCol3++;
                            placedTrees3.Add(target);
                            grow(i, treeCol3[i]);
                        }
                    }
                    else
                    {
                        placedTreesCol3--;
                        if (placedTreesCol3 < 1)
                        {
                            numbers[3].SetActive(false);
                            checkBtns[3].SetActive(false);
                        }
                        else
                            numbers[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(placedTreesCol3 - 1);
                        placedTrees3.Remove(target);
                        treeCol3[i].transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear);
                    }
                }
                else if (target.name.Contains("red") && colNr == 4)
                {
                    i = Array.IndexOf<GameObject>(col4, target);

                    if (!placedTrees4.Contains(target))
                    {
                        treeCol4[i].SetActive(true);
                        numbers[4].SetActive(true);
                        checkBtns[4].SetActive(true);

                        if (placedTreesCol4 < 5)
                        {
                            numbers[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)placedTreesCol4;
                            placedTreesCol4++;
                            placedTrees4.Add(target);
                            grow(i, treeCol4[i]);
                        }
                    }
                    else
                    {
                        placedTreesCol4--;
                        if (placedTreesCol4 < 1)
                        {
                            numbers[4].SetActive(false);
                            checkBtns[4].SetActive(false);
                        }
                        else
                            numbers[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(placedTreesCol4 - 1);
                        placedTrees4.Remove(target);
                        treeCol4[i].transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear);
                    }
                }
                else
                {
                    // Either the wrong column or a cell outside the round's column: the cell is
                    // remembered so that repeated taps on it cost no more lives.
                    Debug.Log("bad column");
                    clickedAlready.Add(target);
                    if (lifeHUD.decreaseLifes() == 0)
                    {
                        Debug.Log("end game bad");
                        die(0);
                    }
                    else
                    {
                        Debug.Log("bad hit");
                        sManager.Play(badFXClip);
                    }
                }
                // Any accepted tap, hit or miss, reopens checking.
                canClickOnCheck = true;
            }
        }
    }

    /// <summary>
    /// Grows a tree to a scale chosen by its cell index, smaller from index 0 to 4, with z scale 0
    /// as in the hidden state. A dust effect is spawned at the tree's position on each grow.
    /// </summary>
    void grow(int index, GameObject curTree)
    {
        if (index == 0)
        {
            curTree.transform.DOScale(new Vector3(1, 1, 0), 0.5f).SetEase(Ease.Linear);
        }
        else if (index == 1)
        {
            curTree.transform.DOScale(new Vector3(0.8407935f, 0.8407935f, 0), 0.5f).SetEase(Ease.Linear);
        }
        else if (index == 2)
        {
            curTree.transform.DOScale(new Vector3(0.7169906f, 0.7169906f, 0), 0.5f).SetEase(Ease.Linear);
        }
        else if (index == 3)
        {
            curTree.transform.DOScale(new Vector3(0.543434f, 0.543434f, 0), 0.5f).SetEase(Ease.Linear);
        }
        else //4
        {
            curTree.transform.DOScale(new Vector3(0.4251801f, 0.4251801f, 0), 0.5f).SetEase(Ease.Linear);
        }

        Instantiate(dustEffect).transform.position = curTree.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
