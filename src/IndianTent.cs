/*
 * Runs a piece-matching game. Start picks one of four levels by difficulty and a Randomizer for
 * small-piece variants. doGame shows that level, hooks mouse handlers to its parts, gives each
 * small piece a random variant and makes the big parts invisible. A click on a small piece, then
 * on a big part, sets currentSmall and currentBig. Update notices the pair and runs
 * checkThePieces. A match reveals the big part and hides the small one. A mismatch blocks that big
 * part for the current small piece and costs a life. Winning plays an effect and calls die(1)
 * after 1.5 s. Running out of lives calls die(0).
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface;

public class IndianTent : MainGameScript
{
    /// <summary>
    /// Level roots indexed by lvlNr. Levels 1–2 have six parts each and levels 3–4 have eight.
    /// </summary>
    public GameObject[] lvls = new GameObject[4];

    public GameObject[] bigPartLvl1 = new GameObject[6];
    public GameObject[] bigPartLvl2 = new GameObject[6];
    public GameObject[] bigPartLvl3 = new GameObject[8];
    public GameObject[] bigPartLvl4 = new GameObject[8];


    /// <summary>
    /// Each small array must be at least as long as its big array, because doGame indexes both with
    /// the big array's length.
    /// </summary>
    public GameObject[] smallPartLvl1 = new GameObject[6];
    public GameObject[] smallPartLvl2 = new GameObject[6];
    public GameObject[] smallPartLvl3 = new GameObject[8];
    public GameObject[] smallPartLvl4 = new GameObject[8];

    public GameObject finalEffect;
    public GameObject clickEffect;

    public GameObject effPos;

    /// <summary>
    /// 0 or 1 on EASY, 2 or 3 otherwise, as chosen in Start.
    /// </summary>
    private int lvlNr = 0;



    private List<GameObject[]> allBigParts = new List<GameObject[]>();
    private List<GameObject[]> allSmallParts = new List<GameObject[]>();

    private bool canClickOnBig = false;
    private bool canClickOnSmall = true;

    /// <summary>
    /// Big parts already tried and rejected for the current small piece. Reset after each match.
    /// </summary>
    private List<GameObject> clickedAlready = new List<GameObject>();


    private GameObject currentBig = null;
    private GameObject currentSmall = null;

    /// <summary>
    /// Stops Update from re-running checkThePieces for the same pair. bigSelector clears it when a
    /// new big part is chosen.
    /// </summary>
    private bool done = false;

    private Randomizer smallPieceFrRand;

    public LifeHUD lifeHUD;


    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;

    private SoundManager sManager = null;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    private SoundClip bgClip;

    /// <summary>
    /// Successful matches so far, compared against 6 or 8 to finish.
    /// </summary>
    private int counter = 0;

    void Start()
    {


        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.3f*0.42f;
        sManager.Play(bgClip).loop = true;
        // Only EASY uses the six-part levels. Every other difficulty uses an eight-part level with
        // a wider variant range.
        if (DificultyLevel.SelectedDifficulty == DificultyLevel.EASY)
        {
            var rand = new Randomizer(0, 1, false);
            lvlNr = rand.getRandom(false);
            smallPieceFrRand = new Randomizer(0, 5, false);
        }
        else
        {
            var rand = new Randomizer(2, 3, false);
            lvlNr = rand.getRandom(false);
            smallPieceFrRand = new Randomizer(0, 7, false);
        }
        doGame();
    }

    private void doGame()
    {

        // lvlNr must be set by Start before this runs.
        lvls[lvlNr].SetActive(true);
        allBigParts.Add(bigPartLvl1);
        allBigParts.Add(bigPartLvl2);
        allBigParts.Add(bigPartLvl3);
        allBigParts.Add(bigPartLvl4);


        allSmallParts.Add(smallPartLvl1);
        allSmallParts.Add(smallPartLvl2);
        allSmallParts.Add(smallPartLvl3);
        allSmallParts.Add(smallPartLvl4);

        for (var j = 0; j < allBigParts[lvlNr].Length; j++)
        {
            allBigParts[lvlNr][j].AddComponent<MouseEventSystem>().MouseEvent += bigSelector;
            allSmallParts[lvlNr][j].AddComponent<MouseEventSystem>().MouseEvent += smallSelector;
            // Variants are drawn independently per piece, so several small pieces can show the
            // same variant.
            allSmallParts[lvlNr][j].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)smallPieceFrRand.getRandom(false);
        }

        for (var j = 0; j < allBigParts[lvlNr].Length; j++)
        {
            // Alpha 0 hides the big outlines until a correct match sets them back to 1.
            allBigParts[lvlNr][j].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        }


    }

    /// <summary>
    /// Ignored until a small piece is chosen, and for parts in clickedAlready.
    /// </summary>
    private void bigSelector(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClickOnBig && !clickedAlready.Contains(target))
        {
            currentBig = target;
            Debug.Log(currentBig.name);
            done = false;
        }
    }

    /// <summary>
    /// Selecting a small piece locks out other small pieces and enables big parts. The dimming
    /// stays until that piece is matched and hidden.
    /// </summary>
    private void smallSelector(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClickOnSmall)
        {
            currentSmall = target;
            Debug.Log(currentSmall.name);
            sManager.Play(clickFXClip);
            target.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.3f);
            canClickOnBig = true;
            canClickOnSmall = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once per pairing: both selections are set, and done was cleared by the latest
        // bigSelector call.
        if (!done && currentBig != null && currentSmall != null)
        {
            Debug.Log("check");
            done = true;
            canClickOnBig = false;
            canClickOnSmall = false;
            checkThePieces();
        }
    }

    private void checkThePieces()
    {
        // Each big part's name must be an integer, or Int32.Parse throws. It is compared with the
        // small piece's variant index, so big part "3" matches a small piece showing child 3.
        var corespondentChild = System.Int32.Parse(currentBig.name);
        if ((int)currentSmall.GetComponent<ObjectSequence>().CurrentChildIndex == corespondentChild)
        {
            Debug.Log("ok");
            sManager.Play(goodFXClip);
            // A new empty list lets the next small piece try every remaining big part.
            clickedAlready = new List<GameObject>();

            currentBig.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            currentSmall.SetActive(false);
            GameObject.Instantiate(clickEffect).transform.position = currentBig.transform.position;
            currentBig = null;
            currentSmall = null;
            canClickOnBig = false;
            canClickOnSmall = true;
            counter++;
            // The run ends after 6 matches when difficulty is EASY and after 8 when it is MEDIUM.
            if(DificultyLevel.SelectedDifficulty == DificultyLevel.EASY && counter == 6)
            {
                endGame();
            }
            else if (DificultyLevel.SelectedDifficulty == DificultyLevel.MEDIUM && counter == 8)
            {
                endGame();
            }
        }
        else
        {
            Debug.Log("not ok");
            // currentSmall is kept, so the player only has to pick another big part for the same
            // piece.
            clickedAlready.Add(currentBig);
            currentBig = null;
            canClickOnBig = true;
            canClickOnSmall = false;
            // A life is taken on every mismatch. Zero lives left calls die(0) at once, and the bad
            // sound plays only when lives remain.
            int lifes = lifeHUD.decreaseLifes();
            if (lifes == 0)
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

    /// <summary>
    /// Turns off both kinds of clicks and sets done, so no further checks run during the 1.5 s
    /// delay before die(1).
    /// </summary>
    private void endGame()
    {
        Debug.Log("END GAME GOOD");
        canClickOnBig = false;
        canClickOnSmall = false;
        done = true;
        GameObject.Instantiate(finalEffect).transform.position = effPos.transform.position;
        Invoke("theEnd", 1.5f);
    }

    private void theEnd()
    {
        die(1);
    }
}
