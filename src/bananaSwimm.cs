/*
 * Runs a side-scrolling swim game. The background tweens left for 50 seconds while obstacles spawn
 * on the right and drift across, and the swimmer moves up and down with the arrow keys or the up
 * and down buttons. A hit reported through hitSomething costs a life, and die(0) ends the game
 * when no lives remain. When the background finishes, endGame clears the obstacles and calls
 * die(1) after a short swim-off. Each frame Update moves the progress bar with the background and
 * layers obstacles and the line above or below the swimmer.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Sound;

public class bananaSwimm : MainGameScript {
    //SEERIALIZABLE
    public GameObject aiurel;
    public Transform bar;
    public GameObject obstacles;
    public GameObject splash;
    public LineRenderer linePoint;
    public GameObject movingBg;
    public GameObject startLine;
    public GameObject[] arrows = new GameObject[2];
    public LifeHUD lifeHUD;
    public AudioClip bg;
    public AudioClip goodEndFX;
    public AudioClip badFX;

    //PRIVATE FIELDS
    List<GameObject> obstOnScene = new List<GameObject>();
    /// <summary>
    /// The shape index range and the vertical spawn range; the Y values are in hundredths and are
    /// divided by 100 in sendObstacles.
    /// </summary>
    Randomizer obstFrRand = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 7, false);
    Randomizer obstPosYRand = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(-468, 384, false);
    /// <summary>
    /// Held-button state, set by upOrDown and read each frame in Update.
    /// </summary>
    bool up;
    bool down;
    /// <summary>
    /// Set by endGame to stop steering and layer sorting in Update.
    /// </summary>
    bool isEnd = false;

    SoundManager sManager;
    SoundClip goodEndFXClip;
    SoundClip badFXClip;
    SoundClip bgClip;
    float progressBarInitialY;

    public bool canClick = true;

    //Use this for initialization
    void Start() {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodEndFXClip = sManager.addSound(goodEndFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        // Starting bar height, which Update scales toward zero as the background advances.
        progressBarInitialY = bar.localPosition.y;

        for (int i = 0; i < 2; i++) {
            arrows[i].SetActive(false);
        }

        movingBg.transform.DOMove(new Vector3(-171.35f, movingBg.transform.position.y, 0), 50).SetEase(Ease.Linear).OnComplete(endGame);
        // Spawning runs every 2 seconds from the start and stops at 46 seconds, so the last 4
        // seconds of scrolling bring no new obstacles.
        Invoke("stopInvoke", 46f);
        InvokeRepeating("sendObstacles", 0f, 2f);
    }

    void stopInvoke() {
        // CancelInvoke with no name cancels every pending Invoke on this component.
        CancelInvoke();
    }

    void endGame()
    {
        isEnd = true;
        canClick = false;
        // Swims the player 18 units right over 3 seconds, and endGameGood runs 0.2 seconds after
        // that.
        aiurel.transform.DOMove(new Vector3(aiurel.transform.position.x + 18f, aiurel.transform.position.y, 0f), 3).SetEase(Ease.Linear);
        sManager.Play(goodEndFXClip);
        for (int i=0; i< obstOnScene.Count; i++)
        {
            Destroy(obstOnScene[i]);
        }
        CancelInvoke();
        Invoke("endGameGood", 3.2f);
    }

    void endGameGood()
    {
        Debug.Log("END GAME GOOD");
        die(1);
     }

    void sendObstacles() {         
        GameObject curObst = Instantiate(obstacles);
        float obstPosY = obstPosYRand.getRandom(false)/100.0f;
        // Obstacles start at x 11.2 and move 22 units left in 6 seconds, ending at x -10.8. When
        // the tween is killed, killObst drops the obstacle from the list and destroys it.
        curObst.transform.position = new Vector3(11.2f, obstPosY, 0);
        int randomForm = obstFrRand.getRandom(false);
        curObst.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)randomForm;
        obstOnScene.Add(curObst);
        // Each punch rotation lasts 2 seconds and repeats 7 times, 14 seconds in all.
        curObst.transform.DOPunchRotation(new Vector3(0, 0, 5), 2).SetLoops(7).SetEase(Ease.Linear);
        curObst.transform.DOMove(new Vector3(curObst.transform.position.x - 22, curObst.transform.position.y, 0), 6).SetEase(Ease.Linear).OnKill(() => killObst(curObst));
    }

    public void hitSomething(GameObject other) {
        // Only colliders whose object name starts with "obstacol" count as hits; anything else is
        // ignored.
        if (!other.name.StartsWith("obstacol"))
            return;

        
        GameObject newSplash = Instantiate(splash);
        // The splash appears 1.3 units to the right of the swimmer.
        newSplash.transform.position = new Vector3(aiurel.transform.position.x+1.3f, aiurel.transform.position.y, 0f);
        if (lifeHUD.decreaseLifes() == 0) {
            Debug.Log("end game bad");
            die(0);
        }
        else {
            Debug.Log("bad hit");
            sManager.Play(badFXClip);
        }
    }

    void killObst(GameObject curObst) {
        obstOnScene.Remove(curObst);
        Destroy(curObst);
    }

    void upOrDown(GameObject target, MouseEventType type) {
        if (type == MouseEventType.DOWN && canClick) {
            // Any target not named "up" is treated as the down button.
            if (target.name == "up") {
                up = true;
            }
            else {
                down = true;
            }
        }
        if (type == MouseEventType.UP && canClick) {
            if (target.name == "up") {
                up = false;
            }
            else {
                down = false;
            }
        }
    }

    // Update is called once per frame
    void Update() {
        // The progress fraction is the background x divided by -172: x 0 gives 0, and x -86 gives
        // 0.5. The bar then sits at initialY times (1 - fraction), so a start of -3 gives -1.5
        // halfway and 0 at x -172.
        float progressProc = (movingBg.transform.position.x * 100f / -172f) / 100f;
        float toUse = progressBarInitialY + ((-1f * progressBarInitialY) * (progressProc));
        bar.localPosition = new Vector3(bar.localPosition.x, toUse, 0f);
        if (aiurel != null) {
            // The line's second point follows startLine every frame.
            linePoint.SetPosition(1, startLine.transform.position);
        }
        if (isEnd == false) {
            // Up is checked first, so holding both directions moves up. Each frame moves 0.05
            // units, within y from -4.83 to 3.9.
            if ((Input.GetKey(KeyCode.UpArrow) && aiurel.transform.position.y < 3.9f) || (up && aiurel.transform.position.y < 3.9f)) {
                aiurel.transform.position = new Vector3(aiurel.transform.position.x, aiurel.transform.position.y + .05f, 0f);
            }
            else if ((Input.GetKey(KeyCode.DownArrow) && aiurel.transform.position.y > -4.83f) || (down && aiurel.transform.position.y > -4.83f)) {
                aiurel.transform.position = new Vector3(aiurel.transform.position.x, aiurel.transform.position.y - .05f, 0f);
            }
            for (int i = 0; i < obstOnScene.Count; i++) {
                // Obstacles lower than the swimmer or the line start go on foreground3 with the
                // line on foreground1, and higher ones get the reverse. The line layer is reset
                // for each obstacle, so the last obstacle in the list decides it.
                if (obstOnScene[i].transform.position.y < aiurel.transform.position.y || obstOnScene[i].transform.position.y < startLine.transform.position.y) {
                    obstOnScene[i].GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName = "foreground3";
                    linePoint.gameObject.GetComponent<LineRendererLayer>().sortingLayer = "foreground1";
                }
                else if (obstOnScene[i].transform.position.y > aiurel.transform.position.y || obstOnScene[i].transform.position.y > startLine.transform.position.y) {
                    obstOnScene[i].GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName = "foreground1";
                    linePoint.gameObject.GetComponent<LineRendererLayer>().sortingLayer = "foreground3";
                }
            }
        }
    }
}
