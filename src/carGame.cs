/*
 * Runs a lane-dodging taxi game by scrolling the road object down for 30 seconds while some
 * obstacles drift further on their own tweens. Each key press or button press moves the taxi one
 * lane among four fixed x positions, and input is locked until a short tilt animation ends.
 * TaxiHitBox forwards collisions to hitSomething, which stops the road and calls die(0) once the
 * crash sound has played. Reaching the road's end calls endGameGood, which clears the obstacles,
 * drives the taxi off and later calls die(1). Update also moves a progress bar in step with the
 * road's scroll.
 */
using EduUtils.Interface;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public class CarGame : MainGameScript
{
    /// <summary>
    /// Each obstacle gets a random frame in Start; only frames whose child name contains "car" move
    /// by themselves.
    /// </summary>
    public GameObject[] obstacles = new GameObject[26];
    public GameObject[] arrows = new GameObject[2];
    private bool canClick = true;
    /// <summary>
    /// Lane x positions; posNr indexes this array, ranges 0 to 3 and starts at lane 1 (x = -1.4).
    /// </summary>
    float[] taxiPosX = new float[] { -5.15f, -1.4f, 2.38f, 6.12f };
    int posNr = 1;
    bool goingLeft, goingRight, isDead;
    public GameObject toMove, bangEffect;
    public Transform bar;
    public GameObject taxi;
    private SoundManager sManager;
    private SoundClip goodEndFXClip, badFXClip, wheelFXClip, bgClip;
    public AudioClip bg, goodEndFX, badFX, wheelFX;
    /// <summary>
    /// The bar's starting local y, stored so Update can scale the bar from it toward 0.
    /// </summary>
    float progressBarInitialY;
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodEndFXClip = sManager.addSound(goodEndFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        wheelFXClip = sManager.addSound(wheelFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 7 * 0.018f;
        sManager.Play(bgClip).loop = true;
        progressBarInitialY = bar.localPosition.y;
        for (int i = 0; i < 2; ++i)
        {
            arrows[i].SetActive(false);
        }
        for (int i = 0; i < obstacles.Length; ++i)
        {
            // Each obstacle shows a frame drawn from Randomizer(3, 7, false).
            Randomizer rnd = new Randomizer(3, 7, false);
            obstacles[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)rnd.getRandom();
            // Car frames slide 60 units down over 35 seconds, in addition to the road's own
            // scroll.
            if(obstacles[i].GetComponent<ObjectSequence>().CurrentChild.name.Contains("car"))
            obstacles[i].transform.DOMove(new Vector3(obstacles[i].transform.position.x, obstacles[i].transform.position.y - 60, 0), 35).SetEase(Ease.Linear);
        }
        // The road reaches y -147.8 after 30 linear seconds, and endGameGood then runs from
        // OnComplete.
        toMove.transform.DOMove(new Vector3(toMove.transform.position.x, -147.8f, 0), 30).SetEase(Ease.Linear).OnComplete(endGameGood);
    }
    /// <summary>
    /// A DOWN event on the button named "left" sets goingLeft, and on any other button it sets
    /// goingRight; UP clears the same flag. Both are ignored while canClick is false.
    /// </summary>
    private void moveLeftOrRight(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.DOWN && canClick)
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
    public void hitSomething(GameObject other)
    {
        // Lane markers named "left" or "right" are ignored here, as they are in TaxiHitBox.
        if (other.name == "left" || other.name == "right")
        {
            return;
        }
        GameObject effect = Instantiate(bangEffect);
        effect.transform.position = new Vector3(taxi.transform.position.x, taxi.transform.position.y+3.6f, 0);
        // The hit obstacle's collider is disabled and the obstacle is hidden, so it cannot trigger
        // again.
        other.GetComponent<BoxCollider2D>().enabled = false;
        other.SetActive(false);
        // The road and the taxi's hit box stop, so nothing else can end the game.
        isDead = true;
        // Killing the road tween also stops its OnComplete, so endGameGood cannot follow a crash
        // through it.
        toMove.transform.DOKill();
        taxi.GetComponent<BoxCollider2D>().enabled = false;
        Debug.Log("end game bad");
        sManager.Play(badFXClip);
        // die(0) waits for the length of the crash sound.
        Invoke("doDie", badFXClip.Length);
    }
    private void doDie()
    {
        die(0);
    }
    private void endGameGood()
    {
        // Obstacles are destroyed so nothing can hit the taxi as it drives up 12 units over 2
        // seconds. The 2.5 second delay before theEnd lets that drive finish.
        for (int i = 0; i < obstacles.Length; ++i)
        {
            Destroy(obstacles[i]);
        }
        canClick = false;
        taxi.GetComponent<BoxCollider2D>().enabled = false;
        taxi.transform.DOMove(new Vector3(taxi.transform.position.x, taxi.transform.position.y + 12, 0), 2f).SetEase(Ease.Linear);
        sManager.Play(goodEndFXClip);
        Invoke("theEnd", 2.5f);
    }
    private void theEnd()
    {
        Debug.Log("END GAME GOOD");
        die(1);
    }
    /// <summary>
    /// Runs when the 0.2 second tilt ends: it straightens the taxi and unlocks lane changes.
    /// </summary>
    private void backTheRotate()
    {
        taxi.transform.DORotate(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.Linear);
        canClick = true;
    }
    void Update()
    {
        if (!isDead)
        {
            // The scroll fraction is the road's y divided by -147. For example, y = -73.5 gives
            // 0.5, which puts the bar at half its starting y; at y = -147 the bar reaches 0.
            float scrollFraction = toMove.transform.position.y * 100 / (-147) / 100;
            float barY = progressBarInitialY + (-1) * progressBarInitialY * scrollFraction;
            bar.localPosition = new Vector3(bar.localPosition.x, barY, 0);
            // GetKeyDown fires once per press, and the button flag is cleared after one move, so
            // each press changes exactly one lane. canClick stays false until backTheRotate runs.
            if (Input.GetKeyDown(KeyCode.LeftArrow) && posNr > 0 && canClick || goingLeft && posNr > 0 && canClick)
            {
                sManager.Play(wheelFXClip);
                canClick = false;
                taxi.transform.DOMove(new Vector3(taxiPosX[posNr - 1], taxi.transform.position.y, 0), 0.4f);
                posNr--;
                taxi.transform.DORotate(new Vector3(0, 0, 15), 0.2f).SetEase(Ease.Linear).OnComplete(backTheRotate);
                goingLeft = false;
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow) && posNr < 3 && canClick || goingRight && posNr < 3 && canClick)
            {
                sManager.Play(wheelFXClip);
                canClick = false;
                taxi.transform.DOMove(new Vector3(taxiPosX[posNr+1], taxi.transform.position.y, 0), 0.4f);
                posNr++;
                taxi.transform.DORotate(new Vector3(0, 0, -15), 0.2f).SetEase(Ease.Linear).OnComplete(backTheRotate);
                goingRight = false;
            }
            // A second route to the win, taken if the road passes -147.8 while isDead is still
            // false.
            if (toMove.transform.position.y< -147.8f)
            {
                isDead = true;
                canClick = false;
                endGameGood();
            }
        }
    }
}
