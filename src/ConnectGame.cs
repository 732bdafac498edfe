/*
 * Runs a drop-the-candy match between the player and the computer on a grid of six columns, five
 * cells high, and ends the game when either side gets four candies in a line. A click on a select
 * zone records the candy in that column's list and slides it over the column. When the slide
 * finishes, dropIt releases the candy and checks columns, rows and diagonals for a win. With no
 * win it schedules doGameComputer, whose slide ends in dropItComp, which checks again and hands
 * the turn back through doGamePlayer. All win checks read the column lists in drop order, not the
 * candies' physical positions, and store the winning run in winCandies for the end effects.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using System;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Interface;

public class ConnectGame:MainGameScript {
    /// <summary>
    /// Clickable zones over the six columns; index i must match list col i, because a click picks
    /// the list by the zone's name but sets curColIndex from its array position.
    /// </summary>
    public GameObject[] selectZone = new GameObject[6];

    public GameObject computerCandy;
    public GameObject playerCandy;

    /// <summary>
    /// The candy waiting at each side's spawn point; a new one is instantiated as soon as the
    /// previous one is dropped.
    /// </summary>
    private GameObject currentComputerCandy;
    private GameObject currentPlayerCandy;

    /// <summary>
    /// Spawn points: the computer's candy waits at the top left, the player's at the top right.
    /// </summary>
    private Vector3 initPosComputer = new Vector3(-8.65f,4.46f,0);
    private Vector3 initPosPlayer = new Vector3(8.65f, 4.46f, 0);

    /// <summary>
    /// X position of the player's last dropped candy, used by the computer to aim at the same
    /// column or a neighbour.
    /// </summary>
    private float lastPosX;
    /// <summary>
    /// Set once by Update so the full-grid loss is only scheduled a single time.
    /// </summary>
    private bool isEnd = false;

    /// <summary>
    /// Zones whose column already holds 5 candies; player clicks on them are ignored and the
    /// computer re-rolls when it picks one.
    /// </summary>
    private List<GameObject> clickedAlready = new List<GameObject>();

    /// <summary>
    /// False from a player click until doGamePlayer, so clicks during the slide and the computer's
    /// turn are dropped.
    /// </summary>
    private bool canClick = true;

    /// <summary>
    /// Sets up sound, spawns both waiting candies and wires every zone's mouse event to
    /// placeThePlayerCandy.
    /// </summary>
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        

        // Background layer volume comes out at 1 - 0.874 = 0.126.
        sManager.getLayerByName("BACKGROUND").Volume = 1 - .874f;
        sManager.Play(bgClip).loop = true;

        currentComputerCandy = Instantiate(computerCandy);
        currentComputerCandy.transform.position = initPosComputer;

        currentPlayerCandy = Instantiate(playerCandy);
        currentPlayerCandy.transform.position = initPosPlayer;
        // The negative effect is off on the candy whose side is about to move and on for the side
        // that waits, so the player's candy starts with it off.
        currentPlayerCandy.GetComponent<_2dxFX_Negative>().enabled = false;

        for (int a = 0; a < selectZone.Length; a++)
        {
            selectZone[a].AddComponent<MouseEventSystem>().MouseEvent += placeThePlayerCandy;
        }

        // Built in the same order as selectZone, so allCol[i] is the column under selectZone[i].
        allCol = new List<GameObject>[] { col0, col1, col2, col3, col4, col5 };
    }


    /// <summary>
    /// Handles a click on a column zone: starts the player's slide and records the candy in that
    /// column's list before it has physically landed.
    /// </summary>
    void placeThePlayerCandy(GameObject target, MouseEventType type)
    {



        // A click counts only if it is a CLICKED event, it is the player's turn and the column is
        // not full.
        if(type == MouseEventType.CLICKED && canClick && !clickedAlready.Contains(target))
        {
            canClick = false;
            sManager.Play(clickFXClip);
            curColIndex = Array.IndexOf(selectZone, target);
            // The candy keeps its spawn height and only slides horizontally to the column's x over
            // 0.3 s; dropIt runs when the tween completes.
            currentPlayerCandy.transform.DOMove(new Vector3(target.transform.position.x, currentPlayerCandy.transform.position.y, 0), .3f).SetEase(Ease.Linear).OnComplete(dropIt);

            // Any zone whose name is not col0 to col4 falls through to col5.
            if (target.name == "col0")
            {
                col0.Add(currentPlayerCandy);
                // The fifth candy fills the column, so it is marked full right away and becomes
                // unclickable.
                if (col0.Count == 5)
                {
                    clickedAlready.Add(target);
                }
            }
            else if(target.name == "col1")
            {
                col1.Add(currentPlayerCandy);
                if (col1.Count == 5)
                {
                    clickedAlready.Add(target);
                }
            }
            else if (target.name == "col2")
            {
                col2.Add(currentPlayerCandy);
                if (col2.Count == 5)
                {
                    clickedAlready.Add(target);
                }
            }
            else if (target.name == "col3")
            {
                col3.Add(currentPlayerCandy);
                if (col3.Count == 5)
                {
                    clickedAlready.Add(target);
                }
            }
            else if (target.name == "col4")
            {
                col4.Add(currentPlayerCandy);
                if (col4.Count == 5)
                {
                    clickedAlready.Add(target);
                }
            }
            else
            {
                col5.Add(currentPlayerCandy);
                if (col5.Count == 5)
                {
                    clickedAlready.Add(target);
                }
            }
        }
    }

    /// <summary>
    /// Runs after the player's slide: releases the candy, spawns the next one and checks for a win;
    /// with no win it starts the computer's turn 1.5 s later.
    /// </summary>
    void dropIt()
    {
        lastPosX = currentPlayerCandy.transform.position.x;
        playerPlacedCandy.Add(currentPlayerCandy);
        // Turning kinematic off lets physics drop the candy down the column.
        currentPlayerCandy.GetComponent<Rigidbody2D>().isKinematic = false;

        currentPlayerCandy = Instantiate(playerCandy);
        currentPlayerCandy.transform.position = initPosPlayer;

        currentPlayerCandy.GetComponent<_2dxFX_Negative>().enabled = true;

        currentComputerCandy.GetComponent<_2dxFX_Negative>().enabled = false;

        // Interleaves the checks: column a first, then row a for a from 0 to 4, since there are
        // six columns but only five rows.
        for (int a = 0; a < allCol.Length; a++)
        {
            // Each check call rebuilds winCandies, so the repeated calls leave it holding this
            // same run; the return keeps later checks from overwriting it before the effect runs.
            if(checkCol(allCol[a]) != "")
            {
                Debug.Log("win: " + checkCol(allCol[a]));
                //invoke ganti scnene
                if (checkCol(allCol[a]) == "candy_aiu")
                {
                    Debug.Log("good outro");
                    Invoke("goodEffect", 1);
                }
                else
                {
                    Debug.Log("bad outro");
                    sManager.Play(badFXClip);
                    Invoke("badEffect", 1);
                }

                return;
            }
            else if(a < 5)
            {
                if (checkRow(a) != "")
                {
                    Debug.Log("win: " + a + "  " + checkRow(a));
                    //invoke ganti scnene
                    if (checkRow(a) == "candy_aiu")
                    {
                        Debug.Log("good outro");
                        Invoke("goodEffect", 1);
                    }
                    else
                    {
                        Debug.Log("bad outro");
                        sManager.Play(badFXClip);
                        Invoke("badEffect", 1);
                    }

                    return;
                }
            }

            
        }


        // Diagonals are checked only after no column or row has matched.
        if (checkDiag() != "")
        {
            Debug.Log("win: " + checkDiag());
            //invoke ganti scnene
            if (checkDiag() == "candy_aiu")
            {
                Debug.Log("good outro");
                Invoke("goodEffect", 1);
            }
            else
            {
                Debug.Log("bad outro");
                sManager.Play(badFXClip);
                Invoke("badEffect", 1);
            }

            return;
        }

        Invoke("doGameComputer", 1.5f);
    }

    /// <summary>
    /// Computer's move: after a random roll it either picks a random open column, drops on the
    /// player's last column, or drops in the column beside it.
    /// </summary>
    void doGameComputer()
    {
        Randomizer anRand = new Randomizer(0, 2, false);
        int whatToDo = anRand.getRandom(false);

        // If the player's column or either neighbour is full, the choice is forced to a random
        // open column, so the stacking and side-step branches never add to a full list.
        if(allCol[curColIndex].Count == 5)
        {
            whatToDo = 0;
        }
        if (curColIndex > 0)
        {
            if (allCol[curColIndex - 1].Count == 5)
            {
                whatToDo = 0;
            }
        }
        if (curColIndex < 5)
        {
            if (allCol[curColIndex + 1].Count == 5)
            {
                whatToDo = 0;
            }
        }

        if(whatToDo == 0)
        {
            Randomizer whichCol = new Randomizer(0, 5, false);
            int wC = whichCol.getRandom(false);

            // Re-rolls until the chosen zone is not marked full.
            while (clickedAlready.Contains(selectZone[wC]))
            {
                wC = whichCol.getRandom(false);
            }

            // The slide and the list update happen together, as on the player's side; dropItComp
            // runs when the tween completes.
            currentComputerCandy.transform.DOMove(new Vector3(selectZone[wC].transform.position.x, currentComputerCandy.transform.position.y, 0), .3f).SetEase(Ease.Linear).OnComplete(dropItComp);
            //good scenario
            if(wC == 0)
            {
                col0.Add(currentComputerCandy);
                if (col0.Count == 5)
                {
                    clickedAlready.Add(selectZone[0]);
                }
            }
            else if(wC == 1)
            {
                col1.Add(currentComputerCandy);
                if (col1.Count == 5)
                {
                    clickedAlready.Add(selectZone[1]);
                }
            }
            else if (wC == 2)
            {
                col2.Add(currentComputerCandy);
                if (col2.Count == 5)
                {
                    clickedAlready.Add(selectZone[2]);
                }
            }
            else if (wC == 3)
            {
                col3.Add(currentComputerCandy);
                if (col3.Count == 5)
                {
                    clickedAlready.Add(selectZone[3]);
                }
            }
            else if (wC == 4)
            {
                col4.Add(currentComputerCandy);
                if (col4.Count == 5)
                {
                    clickedAlready.Add(selectZone[4]);
                }
            }
            else
            {
                col5.Add(currentComputerCandy);
                if (col5.Count == 5)
                {
                    clickedAlready.Add(selectZone[5]);
                }
            }

        }
        else
        {
            // A second roll chooses between dropping onto the player's last column and the
            // neighbouring one.
            Randomizer goodBad = new Randomizer(0, 1, false);
            if (goodBad.getRandom(false) == 0)
            {
                //bad scenario
                
                currentComputerCandy.transform.DOMove(new Vector3(lastPosX, currentComputerCandy.transform.position.y, 0), .3f).SetEase(Ease.Linear).OnComplete(dropItComp);
                
                // The player's last candy is the last entry of playerPlacedCandy; the first column
                // list containing it gets the computer's candy.
                if (col0.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
                {
                    col0.Add(currentComputerCandy);
                    if (col0.Count == 5)
                    {
                        clickedAlready.Add(selectZone[0]);
                    }
                }
                else if (col1.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
                {
                    col1.Add(currentComputerCandy);
                    if (col1.Count == 5)
                    {
                        clickedAlready.Add(selectZone[1]);
                    }
                }
                else if (col2.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
                {
                    col2.Add(currentComputerCandy);
                    if (col2.Count == 5)
                    {
                        clickedAlready.Add(selectZone[2]);
                    }
                }
                else if (col3.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
                {
                    col3.Add(currentComputerCandy);
                    if (col3.Count == 5) {
                        clickedAlready.Add(selectZone[3]);
                    }
                }
                else if (col4.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
                {
                    col4.Add(currentComputerCandy);
                    if (col4.Count == 5)
                    {
                        clickedAlready.Add(selectZone[4]);
                    }
                }
                else if (col5.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
                {
                    col5.Add(currentComputerCandy);
                    if (col5.Count == 5)
                    {
                        clickedAlready.Add(selectZone[5]);
                    }
                }
            }
            else
            {
                // Candies right of x 2.75 step one column to the left, all others step one column
                // to the right.
                if (lastPosX > 2.75f)
                {
                    //nyamping kiri
                    allCol[curColIndex - 1].Add(currentComputerCandy);
                    if (allCol[curColIndex - 1].Count == 5)
                    {
                        clickedAlready.Add(selectZone[curColIndex - 1]);
                    }

                    // 1.8300004 is used as the horizontal distance between neighbouring columns,
                    // so the target x lines up with column curColIndex - 1.
                    currentComputerCandy.transform.DOMove(new Vector3(lastPosX - 1.8300004f, currentComputerCandy.transform.position.y, 0), .3f).SetEase(Ease.Linear).OnComplete(dropItComp);
                }
                else
                {
                    //nyamping kanan
                    allCol[curColIndex + 1].Add(currentComputerCandy);
                    if (allCol[curColIndex + 1].Count == 5)
                    {
                        clickedAlready.Add(selectZone[curColIndex + 1]);
                    }
                    currentComputerCandy.transform.DOMove(new Vector3(lastPosX + 1.8300004f, currentComputerCandy.transform.position.y, 0), .3f).SetEase(Ease.Linear).OnComplete(dropItComp);
                }
            }
        }
    }

    /// <summary>
    /// Runs after the computer's slide: releases its candy, spawns the next one, repeats the win
    /// checks, and with no win returns the turn to the player after 1.5 s.
    /// </summary>
    void dropItComp()
    {
        currentComputerCandy.GetComponent<Rigidbody2D>().isKinematic = false;

        currentComputerCandy = Instantiate(computerCandy);
        currentComputerCandy.transform.position = initPosComputer;

        // Turns the player's effect off to mark the player as the next to move.
        currentPlayerCandy.GetComponent<_2dxFX_Negative>().enabled = false;

        // Same column-then-row interleaving as dropIt, so any side's four in a row ends the game
        // here.
        for (int a = 0; a < allCol.Length; a++)
        {
            if (checkCol(allCol[a]) != "")
            {
                Debug.Log("win: checkCol " + checkCol(allCol[a]));
                //invoke ganti scnene
                if (checkCol(allCol[a]) == "candy_aiu")
                {
                    Debug.Log("good outro");
                    Invoke("goodEffect", 1);
                }
                else
                {
                    Debug.Log("bad outro");
                    sManager.Play(badFXClip);
                    Invoke("badEffect", 1);
                }

                return;
            }
            else if (a < 5)
            {
                if (checkRow(a) != "")
                {
                    Debug.Log("win: checkRow " + checkRow(a));
                    //invoke ganti scnene
                    if (checkRow(a) == "candy_aiu")
                    {
                        Debug.Log("good outro");
                        Invoke("goodEffect", 1);
                    }
                    else
                    {
                        Debug.Log("bad outro");
                        sManager.Play(badFXClip);
                        Invoke("badEffect", 1);
                    }

                    return;
                }
            }


        }


        if (checkDiag() != "")
        {
            Debug.Log("win: checkDiag " + checkDiag());
            //invoke ganti scnene
            if (checkDiag() == "candy_aiu")
            {
                Invoke("goodEffect", 1);
            }
            else
            {
                Debug.Log("bad outro");
                sManager.Play(badFXClip);
                Invoke("badEffect", 1);
            }

            return;
        }
        Invoke("doGamePlayer", 1.5f);
    }

    /// <summary>
    /// Turns the computer's effect on and opens input again; only this re-enables clicks after a
    /// move.
    /// </summary>
    void doGamePlayer()
    {
        currentComputerCandy.GetComponent<_2dxFX_Negative>().enabled = true;
        canClick = true;
    }

    //return apakah kolom menang, simpen color winnya
    string checkCol(List<GameObject> arr)
    {
        // Scans one column from its first dropped candy upward and returns the 9-character name
        // prefix of the first run of 4 equal prefixes, or an empty string. For prefixes
        // A,A,B,B,B,B the count goes 1,2, then resets to 1 at the first B and reaches 4 at the
        // last B, returning B.
        string winningColor = "";
        int counter = 0;

        winCandies = new List<GameObject>();

        for(int j = 0; j < arr.Count; j++)
        {
            
            if(winningColor == "")
            {
                // Candies are told apart by the first 9 characters of their names, so every candy
                // name needs at least 9 characters or Substring throws.
                winningColor = arr[j].name.Substring(0, 9);
                winCandies.Add(arr[j]);
                counter++;
            }
            else
            {
                // A different prefix starts a new run, dropping the candies collected for the old
                // one.
                if (winningColor != arr[j].name.Substring(0, 9))
                {
                    winningColor = arr[j].name.Substring(0, 9);
                    winCandies = new List<GameObject>();
                    counter = 1;
                    winCandies.Add(arr[j]);
                }
                else
                {
                    winCandies.Add(arr[j]);
                    counter++;
                }



                // Stopping at 4 keeps winCandies at exactly the four winning candies.
                if (counter == 4)
                {
                    break;
                }
            }
        }

        if (counter >= 4)
        {
            return winningColor;
        }

        return "";
    }

    //lihat warna, cek di index ke berapa bertambah
    string checkRow(int index)
    {
        // Walks row index across all six columns, treating a column with fewer candies than index
        // + 1 as an empty cell that breaks the run. With index 1 and column counts 2,1,2,2,2,2,
        // column 1 resets the run and columns 2 to 5 can still make four.
        string winningColor = "";
        int counter = 0;

        winCandies = new List<GameObject>();

        for (int j = 0; j < allCol.Length; j++)
        {
            // A column with Count <= index has no candy at that height.
            if (allCol[j].Count - 1 < index)
            {
                //kalo gak ada coy
                counter = 0;
                winningColor = "";
                winCandies = new List<GameObject>();
            }
            else
            {
                if(winningColor == "")
                {
                    winningColor = allCol[j][index].name.Substring(0, 9);
                    winCandies = new List<GameObject>();
                    winCandies.Add(allCol[j][index]);
                    counter = 1;
                }
                else
                {
                    if (winningColor != allCol[j][index].name.Substring(0, 9))
                    {
                        winningColor = allCol[j][index].name.Substring(0, 9);
                        counter = 1;
                        winCandies = new List<GameObject>();
                        winCandies.Add(allCol[j][index]);
                    }
                    else
                    {
                        counter++;
                        winCandies.Add(allCol[j][index]);
                    }

                 

                    if (counter == 4)
                    {
                        break;
                    }
                }
            }
        }

        if (counter >= 4)
        {
            return winningColor;
        }

        return "";
    }

    //cek senjang tengah
    string checkDiag()
    {
        // Checks the twelve four-cell diagonals of the 6 by 5 grid and returns the shared prefix
        // of the first complete one, or an empty string.
        string winningColor = "";
        int counter = 0;



        // Each entry lists four cells as "column row" pairs separated by commas: six lines rising
        // to the right from columns 0 to 2 and six falling to the right from columns 3 to 5, each
        // starting at row 0 or 1.
        List<string> arr = new List<string>();
        arr.Add("0 1,1 2,2 3,3 4");
        arr.Add("0 0,1 1,2 2,3 3");
        arr.Add("1 1,2 2,3 3,4 4");
        arr.Add("1 0,2 1,3 2,4 3");
        arr.Add("2 1,3 2,4 3,5 4");
        arr.Add("2 0,3 1,4 2,5 3");
        arr.Add("5 1,4 2,3 3,2 4");
        arr.Add("5 0,4 1,3 2,2 3");
        arr.Add("4 1,3 2,2 3,1 4");
        arr.Add("4 0,3 1,2 2,1 3");
        arr.Add("3 1,2 2,1 3,0 4");
        arr.Add("3 0,2 1,1 2,0 3");


        for (int a = 0; a < arr.Count; a++)
        {
            string[] cells = arr[a].Split(',');

            // Each diagonal starts from a zero count, so a run never carries over from the
            // previous line.
            counter = 0;
            winningColor = "";
            winCandies = new List<GameObject>();

            for (int j = 0; j < cells.Length; j++)
            {
                int indexCol = int.Parse(cells[j].Split(' ')[0]);
                int indexRow = int.Parse(cells[j].Split(' ')[1]);

                // An empty cell anywhere on a four-cell line means it cannot match, whatever the
                // rest holds.
                if (allCol[indexCol].Count - 1 < indexRow)
                {
                    //kalo gak ada coy
                    counter = 0;
                    winningColor = "";
                    winCandies = new List<GameObject>();
                }
                else
                {
                    if (winningColor == "")
                    {
                        winningColor = allCol[indexCol][indexRow].name.Substring(0, 9);
                        winCandies = new List<GameObject>();
                        counter = 1;
                        winCandies.Add(allCol[indexCol][indexRow]);
                    }
                    else
                    {
                        if (winningColor != allCol[indexCol][indexRow].name.Substring(0, 9))
                        {
                            winningColor = allCol[indexCol][indexRow].name.Substring(0, 9);
                            winCandies = new List<GameObject>();
                            counter = 1;
                            winCandies.Add(allCol[indexCol][indexRow]);
                        }
                        else
                        {
                            counter++;
                            winCandies.Add(allCol[indexCol][indexRow]);
                        }

                      

                        if (counter == 4)
                        {
                            break;
                        }
                    }
                }

                
                
            }

            // Leaving the outer loop here keeps winningColor and winCandies from the matching
            // line.
            if(counter == 4)
            {
                break;
            }
        }
        
        if (counter >= 4)
        {
            return winningColor;
        }

        return "";
    }


    /// <summary>
    /// Win outcome one second after detection: flips the effect on for the winning candies, spawns
    /// the effect at (0, -1, 0), plays the good sound and calls die(1) one second later.
    /// </summary>
    void goodEffect()
    {
        // Relies on winCandies still holding the run from the check that ended the game.
        for (int a = 0; a < winCandies.Count; a++)
        {
            winCandies[a].GetComponent<_2dxFX_Negative>().enabled = true;
        }

        Instantiate(effect).transform.position = new Vector3(0, -1, 0);

        sManager.Play(goodFXClip);
        Invoke("endGameGood", 1);
    }

    void endGameGood()
    {
        die(1);
    }

    void badEffect()
    {
        // A full grid and a line from the same last drop both schedule this; the first one
        // cancels the other, so the loss is reported once.
        CancelInvoke("badEffect");

        // After a full-grid loss with no line, winCandies holds whatever the last check left
        // behind.
        for (int a = 0; a < winCandies.Count; a++)
        {
            winCandies[a].GetComponent<_2dxFX_Negative>().enabled = true;
        }

        Invoke("endGameBad", 1);
    }

    void endGameBad()
    {
        die(0);
    }


    /// <summary>
    /// One list per column, in drop order; list index is the row, counted from the bottom.
    /// </summary>
    private List<GameObject> col0 = new List<GameObject>();
    private List<GameObject> col1 = new List<GameObject>();
    private List<GameObject> col2 = new List<GameObject>();
    private List<GameObject> col3 = new List<GameObject>();
    private List<GameObject> col4 = new List<GameObject>();
    private List<GameObject> col5 = new List<GameObject>();

    /// <summary>
    /// Every candy the player has released, in order; the computer only reads the last entry.
    /// </summary>
    private List<GameObject> playerPlacedCandy = new List<GameObject>();

    private List<GameObject>[] allCol;

    /// <summary>
    /// Index of the player's last chosen column, set on each click and read by the computer on its
    /// turn.
    /// </summary>
    private int curColIndex;

    /// <summary>
    /// Shared between the checks and the end effects: each check rebuilds it, and the check that
    /// finds a line leaves it holding that line's candies.
    /// </summary>
    private List<GameObject> winCandies = new List<GameObject>();

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    private SoundClip bgClip;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public GameObject effect;

    /// <summary>
    /// Watches for all six columns being full and schedules the loss once, independent of the turn
    /// flow.
    /// </summary>
    void Update()
    {
        if(clickedAlready.Count == 6 && !isEnd)
        {
            Debug.Log("END GAME GRID IS FULL");
            isEnd = true;
            Invoke("badEffect", 1);
        }
    }
}
