/*
 * Runs a catching game: a character moves left and right and collects falling feathers for three
 * target groups, each with its own feather frame and required count. Start sets up sounds and
 * draws the three target frames and the three counts. doGame applies them to the display objects
 * and begins spawning a feather every two seconds. Each caught feather is passed to hitSomething,
 * which either fills the matching group or costs a life. Update moves the character and ends the
 * game once all three done flags are set.
 */
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Interface;
using UnityEngine;

public class FeatherFall : MainGameScript
{
    /// <summary>
    /// Arrow buttons; Start hides both.
    /// </summary>
    public GameObject[] arrows = new GameObject [2];

    public GameObject aiurel;
    public Animator animator;
    public GameObject featherPrefab;
    public GameObject effectPrefab;
    public LifeHUD lifeHUD;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip goodEndFX;
    public AudioClip badFX;

    /// <summary>
    /// One display per group showing that group's count frame; index i matches frames[i] and
    /// numberFrames[i].
    /// </summary>
    public GameObject [] numbers = new GameObject[3];

    /// <summary>
    /// Cleared when the game ends so the arrow handlers stop changing the movement flags.
    /// </summary>
    bool canClick = true;

    /// <summary>
    /// Held-button flags set by moveLeftOrRight and read each frame by Update, so that holding an
    /// arrow acts like holding a key.
    /// </summary>
    private bool goingLeft, goingRight;

    /// <summary>
    /// Each group's target feather icon, set to frames[i].
    /// </summary>
    public GameObject [] mainSmallFeathers = new GameObject[3];
    /// <summary>
    /// Slots for caught feathers in group 0, shown one per catch and indexed by countGr0; nine
    /// slots per group.
    /// </summary>
    public GameObject [] smallFeathers0 = new GameObject[9];
    public GameObject [] smallFeathers1 = new GameObject[9];
    public GameObject [] smallFeathers2 = new GameObject[9];

    /// <summary>
    /// Spawn positions in hundredths of a world unit; sendFeather divides by 100, so -817 becomes x
    /// = -8.17.
    /// </summary>
    private Randomizer posXrand = Randomizer.CreateRandomizer<EduUtils.GameUtil.RandomizerRules.SemiRandom>(-817, 524);

    /// <summary>
    /// Set on either end of the game; stops movement and the completion check in Update.
    /// </summary>
    private bool isDead;

    private int posX;

    /// <summary>
    /// Source of feather frames for the three groups and for one extra frame.
    /// </summary>
    private Randomizer askFrameRand = new Randomizer (0, 5);
    private int askFrameNr;
    /// <summary>
    /// The target frame of each of the three groups.
    /// </summary>
    private List<int> frames = new List<int>();
    /// <summary>
    /// Per group, one less than the catches needed: a value of 2 means three feathers must be
    /// caught.
    /// </summary>
    private List<int> numberFrames = new List<int>();

    /// <summary>
    /// Catches made so far in each group; each also indexes the next slot to show.
    /// </summary>
    int countGr0, countGr1, countGr2;

    private List<GameObject[]> allSmallFeathers = new List<GameObject[]>();

    /// <summary>
    /// The three group frames plus one extra draw; sendFeather picks spawn frames from this list.
    /// </summary>
    private List<int> featherPrefabFrames = new List<int>();

    private bool done0, done1, done2;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip goodEndFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    /// <summary>
    /// Both the game loop and the sounds depend on this setup, so doGame runs only at its end.
    /// </summary>
    void Start()
    {
        // Resets the shared sound manager before this game registers its own clips.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        goodEndFXClip = sManager.addSound(goodEndFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        for (int i = 0; i < 2; i++)
        {
            arrows[i].SetActive(false);
        }

        animator.Play("idle_aiurel", 0);

        // Difficulty 0 draws counts from a smaller range, so fewer catches are needed per group.
        if ((DificultyLevel.SelectedDifficulty) == 0)
        {
            Randomizer randNumbers = new Randomizer(0, 4);

            for (int i = 0; i < 3; i++)
            {
                numberFrames.Add(randNumbers.getRandom());
            }
        }
        else
        {
            Randomizer randNumbers = new Randomizer(0, 8);

            for (int i = 0; i < 3; i++)
            {
                numberFrames.Add(randNumbers.getRandom());
            }
        }

            
        // Frames are drawn independently, so two groups can share a frame; hitSomething then fills
        // the earlier group first.
        for (int i = 0; i < 3; i++)
        {
            askFrameNr = askFrameRand.getRandom();
            frames.Add(askFrameNr);
            featherPrefabFrames.Add(askFrameNr);
        }
        // Extra frame that is added only to the spawn list.
        askFrameNr = askFrameRand.getRandom();
        featherPrefabFrames.Add(askFrameNr);

        ArrayUtils.printList(featherPrefabFrames);

        // Collected in group order so doGame can reach slot arrays by the same index as frames.
        allSmallFeathers.Add(smallFeathers0);
        allSmallFeathers.Add(smallFeathers1);
        allSmallFeathers.Add(smallFeathers2);

       doGame();

    }

    /// <summary>
    /// Every slot gets its group's frame up front and starts hidden; hitSomething only reveals
    /// them.
    /// </summary>
    private void doGame()
    {
        for (int i = 0; i < 3; i++)
        {
            numbers[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)numberFrames[i];
            mainSmallFeathers[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frames[i];

            for (int j = 0; j < allSmallFeathers[i].Length; j++)
            {
                allSmallFeathers[i][j].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frames[i];
                allSmallFeathers[i][j].SetActive(false);
            }
        }

        // Calls sendFeather at once and then every two seconds, until CancelInvoke in endGame.
        InvokeRepeating("sendFeather", 0f, 2f);
    }

    /// <summary>
    /// Each feather falls from y 5.8 to -5.8 over four seconds while swaying, and is destroyed on
    /// landing if nothing caught it first.
    /// </summary>
    private void sendFeather()
    {
        GameObject feather = Instantiate(featherPrefab);

        posX = posXrand.getRandom();

        feather.transform.position = new Vector3(posX / 100f, 5.8f, 0f);

        // The index drawn here picks an entry of featherPrefabFrames.
        Randomizer rand = new Randomizer(0, 3);
        feather.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)featherPrefabFrames[rand.getRandom()];

        feather.transform.DOMove(new Vector3(feather.transform.position.x, -5.8f, 0f), 4).SetEase(Ease.Linear)
            .OnComplete(() => {
                destroyFeather(feather);
            });
              
        // Seven two-second punch loops fill fourteen seconds, longer than the four-second fall, so
        // the sway lasts until the feather is destroyed.
        feather.transform
          .DOPunchRotation(new Vector3(0, 0, 10), 2f, 1, 0.3f)
          .SetEase(Ease.Linear).SetLoops(7);
    }

    private void destroyFeather(GameObject feather)
    {
        Destroy(feather);
    }

    /// <summary>
    /// Handles a caught feather. Its frame is tested against the groups in order 0, 1, 2, and a
    /// group matches only while its count is below numberFrames + 1. Example: frames = {3, 3, 1},
    /// numberFrames = {0, 2, 1}; the first feather with frame 3 fills group 0, which is then full,
    /// so the next ones go to group 1. A feather that matches no group with room costs a life. The
    /// feather is always replaced by an effect and destroyed.
    /// </summary>
    public void hitSomething(GameObject other)
    {
        Debug.Log(other.GetComponent<ObjectSequence>().CurrentChildIndex);
        if ((other.GetComponent<ObjectSequence>().CurrentChildIndex == frames[0]) && (countGr0 < numberFrames[0] + 1))
        {
                 smallFeathers0[countGr0].SetActive(true);

                sManager.Play(goodFXClip);

            animator.Play("down_aiurel", 0);
                countGr0++;

                    // Reaching the required count sets the flag that Update checks for the win.
                    if (countGr0 == numberFrames[0] + 1)
                    {
                Debug.Log("DONE gr 0");
                done0 = true;
                    }
        }
        else if ((other.GetComponent<ObjectSequence>().CurrentChildIndex == frames[1]) && (countGr1 < numberFrames[1] + 1))
        {
                smallFeathers1[countGr1].SetActive(true);

                sManager.Play(goodFXClip);

            animator.Play("down_aiurel", 0);
                countGr1++;

                    if (countGr1 == numberFrames[1] + 1)
                    {
                Debug.Log("DONE gr 1");
                done1 = true;
                    }
        }
        else if ((other.GetComponent<ObjectSequence>().CurrentChildIndex == frames[2]) && (countGr2 < numberFrames[2] + 1))
        {
                smallFeathers2[countGr2].SetActive(true);

                sManager.Play(goodFXClip);

            animator.Play("down_aiurel", 0);
                countGr2++;

                    if (countGr2 == numberFrames[2] + 1)
                    {
                Debug.Log("DONE gr 2");
                done2 = true;
                    }
        }
        else
        {
            Debug.Log("BAD FEATHER");
            animator.Play("sad_aiurel", 0);

            // decreaseLifes returns the lives left after losing one; only zero ends the game.
            int lifes = lifeHUD.decreaseLifes();

            if (lifes == 0)
            {
                Debug.Log("end game bad");

                sManager.Play(badFXClip);

                // Stops movement, and canClick stops the arrow buttons, while the one-second delay
                // before badEnd lets the sound play.
                isDead = true;
                canClick = false;

                Invoke("badEnd", 1f);
            }
            else
            {
                Debug.Log("bad hit");

                sManager.Play(badFXClip);

            }

        }

        Instantiate(effectPrefab).transform.position = other.transform.position;

        Destroy(other);
    }

    void badEnd()
    {
        die(0);
    }

    /// <summary>
    /// Mouse handler for the arrow buttons. DOWN sets a flag and UP clears it; any target not named
    /// "left_arrow" counts as the right arrow.
    /// </summary>
    private void moveLeftOrRight(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
           if (canClick)
            {
                if (target.name == "left_arrow")
                {
                    goingLeft = true;
                }
                else
                {
                    goingRight = true;
                }
                
            }
        }

        if (type == MouseEventType.UP)
        {
            if (canClick)
            {
                if (target.name == "left_arrow")
                {
                    goingLeft = false;

                }
                else
                {
                    goingRight = false;
                }
               
            }
        }
    }

    /// <summary>
    /// CancelInvoke stops spawning, and the disabled collider stops further catches while the
    /// closing sound plays for one second.
    /// </summary>
    private void endGame()
    {
        canClick = false;
        CancelInvoke();
        aiurel.GetComponent<BoxCollider2D>().enabled = false;
        Debug.Log("END GAME GOOD");

        sManager.Play(goodEndFXClip);

        Invoke("theEnd", 1);

    }

    private void theEnd()
    {
        die(1);
    }

    /// <summary>
    /// Moves 0.07 units per frame within x -8.09 to 5.27; each half of a condition checks its own
    /// bound, and left wins when both directions are held.
    /// </summary>
    void Update()
    {
        if (!isDead)
        {
            if (Input.GetKey(KeyCode.LeftArrow) && aiurel.transform.position.x > -8.09f || goingLeft && aiurel.transform.position.x > -8.09f)
            {
                aiurel.transform.position = new Vector3(aiurel.transform.position.x - 0.07f, aiurel.transform.position.y, 0f);
            }
            else if (Input.GetKey(KeyCode.RightArrow) && aiurel.transform.position.x < 5.27f || goingRight && aiurel.transform.position.x < 5.27f)
            {
                aiurel.transform.position = new Vector3(aiurel.transform.position.x + 0.07f, aiurel.transform.position.y, 0f);
            }

            // isDead is set first so the end runs only once.
            if (done0 && done1 && done2)
            {
                isDead = true;
                endGame();
            }
        }
     
    }
}
