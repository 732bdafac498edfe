/*
 * Runs a catching game: a falling corn is spawned every 1.5 seconds, and the player slides the
 * character left or right to catch it. The character's trigger reports each contact to
 * hitSomething. A good corn fills the next of 24 slots, and a bad corn costs a life. Filling all
 * 24 slots stops spawning and ends in a win, while running out of lives ends in a loss. Update
 * moves the character from held arrow keys or from the on-screen button flags until isDead is set.
 */
using UnityEngine;
using EduUtils.Interface;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Visual;

public class PopcornCatcher : MainGameScript
{
    /// <summary>
    /// One slot for each catch; counter is the index of the next slot to fill, so the 24th good
    /// catch wins.
    /// </summary>
    public GameObject[] allSmallCorns = new GameObject[24];
    public GameObject[] arrows = new GameObject[2];
    public Animator aiurel;
    public GameObject goodCorn, badCorn;
    public GameObject endEffect;
    /// <summary>
    /// Only ever set to false, on a win; after that, button presses no longer change the movement
    /// flags.
    /// </summary>
    private bool canClick = true;
    /// <summary>
    /// One spawn point per end-of-game effect; the win loop creates one at each.
    /// </summary>
    private Vector3[] effectPos = new Vector3[] { new Vector3(-4.56f, 2.67f, 0), new Vector3(1.18f, 2.01f, 0), new Vector3(6.25f, 2.67f, 0), new Vector3(-1.99f, 0.52f, 0), new Vector3(4.22f, 0.52f, 0) };
    /// <summary>
    /// goingLeft and goingRight are held-button flags read each frame by Update; isDead freezes
    /// movement once the game is won.
    /// </summary>
    private bool goingLeft, goingRight, isDead;
    public LifeHUD lifeHUD;
    private int counter = 0;
    /// <summary>
    /// Draws are hundredths of a world unit; sendCorn divides by 100 to get the spawn x.
    /// </summary>
    private Randomizer posXrand = new Randomizer(-500,685,true);
    /// <summary>
    /// Chooses which frame a good corn shows; hitSomething copies that frame onto the filled slot.
    /// </summary>
    private Randomizer cornFrRand = new Randomizer(0, 4, true);
    private float posX;
    private SoundManager sManager;
    private SoundClip goodFXClip, goodEndFXClip, badFXClip, bgClip;
    public AudioClip bg, goodFX, goodEndFX, badFX;
    void Start()
    {
        // The shared manager is reset, then refilled with this game's clips. The background layer
        // is set to 7 * 0.018 = 0.126 volume, and the music loops.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        goodEndFXClip = sManager.addSound(goodEndFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 7 * 0.018f;
        sManager.Play(bgClip).loop = true;

        for (int i = 0; i < 2; ++i)
        {
            arrows[i].SetActive(false);
        }
        for (int i = 0; i < allSmallCorns.Length;++i)
        {
            allSmallCorns[i].SetActive(false);
        }
        // Spawns one corn now and one every 1.5 seconds until CancelInvoke runs on a win.
        InvokeRepeating("sendCorn", 0, 1.5f);
    }
    private void sendCorn()
    {
        GameObject curCorn;
        // A fresh generator on each call; a draw of 0 or 1 gives a good corn and any other value
        // gives a bad one.
        Randomizer rnd = new Randomizer(0, 2, true);
        int s = rnd.getRandom();
        if (s == 0 || s == 1)
        {
            curCorn = Instantiate(goodCorn);
            curCorn.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)cornFrRand.getRandom();
        }
        else
        {
            curCorn = Instantiate(badCorn);
        }
        // For example, a draw of 300 places the corn at x = 3.0.
        posX = posXrand.getRandom()/100f;
        curCorn.transform.position = new Vector3(posX, 6.2f, 0);
        // The corn falls from y 6.2 to -6.2 in 4 seconds at a linear 3.1 units per second. If
        // nothing catches it, OnComplete destroys it at the bottom.
        curCorn.transform.DOMove(new Vector3(curCorn.transform.position.x, -6.2f, 0), 4).SetEase(Ease.Linear).OnComplete(() => killCorn(curCorn));
    }
    private void killCorn(GameObject curCorn)
    {
        Destroy(curCorn);
    }
    /// <summary>
    /// Called by the character's trigger handler with the object it touched.
    /// </summary>
    public void hitSomething(GameObject other)
    {
        // Destroy only takes effect at the end of the frame, so other's name and ObjectSequence
        // can still be read below.
        Destroy(other);
        // Any name containing "Popcorn" counts as a good catch, and everything else counts as bad.
        if (other.name.Contains("Popcorn"))
        {
            Debug.Log("ok");
            sManager.Play(goodFXClip);
            aiurel.Play("eating_aiurel", 0);
            allSmallCorns[counter].SetActive(true);
            // The slot takes the caught corn's frame, so the filled row shows the corns actually
            // caught.
            allSmallCorns[counter].GetComponent<ObjectSequence>().CurrentChildIndex = other.GetComponent<ObjectSequence>().CurrentChildIndex;
            counter++;
            // On the 24th catch, CancelInvoke stops sendCorn. Disabling the character's collider
            // means corn still falling no longer counts. die(1) follows after 1.5 seconds.
            if (counter == 24)
            {
                Debug.Log("END GAME GOOD");
                canClick = false;
                isDead = true;
                CancelInvoke();
                aiurel.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                for(int i = 0; i < effectPos.Length; ++i)
                {
                    GameObject curEffect = Instantiate(endEffect);
                    curEffect.transform.position = effectPos[i];
                }
                sManager.Play(goodEndFXClip);
                Invoke("theEnd", 1.5f);
            }
        }
        else
        {
            Debug.Log("not ok");
            aiurel.Play("bad_aiurel", 0);
            // When decreaseLifes returns 0, the game ends at once with die(0) and the bad sound is
            // not played.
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
    private void theEnd()
    {
        die(1);
    }
    /// <summary>
    /// A DOWN event on the button named "left" sets goingLeft, and on any other button it sets
    /// goingRight; UP clears the same flag.
    /// </summary>
    private void moveLeftOrRight(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.DOWN&&canClick)
        {
            if (target.name == "left")
            {
                goingLeft = true;
            }
            else
            {
                goingRight = true;
            }
        }
        if (type == EduUtils.Events.MouseEventType.UP && canClick)
        {
            if (target.name == "left")
            {
                goingLeft = false;
            }
            else
            {
                goingRight = false;
            }
        }
    }
    void Update()
    {
        if (!isDead)
        {
            // Holding a key or button moves the character 0.07 units each frame, kept within x
            // -6.85 to 7.43. Left is checked first, so holding both moves left.
            if (Input.GetKey(KeyCode.LeftArrow) && aiurel.transform.position.x > -6.85f || goingLeft && aiurel.transform.position.x > -6.85f)
            {
                aiurel.transform.position = new Vector3(aiurel.transform.position.x - 0.07f, aiurel.transform.position.y, 0);
            }
            else if (Input.GetKey(KeyCode.RightArrow) && aiurel.transform.position.x < 7.43f || goingRight && aiurel.transform.position.x < 7.43f)
            {
                aiurel.transform.position = new Vector3(aiurel.transform.position.x + 0.07f, aiurel.transform.position.y, 0);
            }
        }
    }
}
