/*
 * Moves the lampion up by a fixed step each frame, taking the camera and letterBoxCam with it.
 * Arrow keys or the goingLeft and goingRight flags steer it sideways, and a bar tracks its height.
 * LampionHitBox's trigger calls hitSomething, which lowers the lampion's ObjectSequence index for
 * GlowBlue objects and raises it for anything else. Passing y 105 calls die(1) after a final
 * float; a lifeHUD count of 0 calls die(0). isDead halts all per-frame work.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Events;

using System;
using EduUtils.Sound;

public class LampionGame : MainGameScript
{
    public GameObject lampion;
    /// <summary>
    /// Added to y once per frame, not scaled by frame time, so the climb speed follows the frame
    /// rate; the camera and letterBoxCam move by the same step.
    /// </summary>
    public float lampionSpeed = .05f;
    public Transform bar;

    public GameObject poofEffect;

    public GameObject myCamera;
    public GameObject letterBoxCam;

    public GameObject[] arrows = new GameObject[2];

    public LifeHUD lifeHUD;

    public AudioClip bg, goodFX, goodEndFX, badFX;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip goodEndFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    private bool goingLeft=false;
    private bool goingRight = false;
    private bool isDead = false;

    /// <summary>
    /// The bar's local y at zero progress, stored in Start; Update scales it toward 0 as the
    /// lampion climbs.
    /// </summary>
    private float progressBarInitialY;

    private bool canClick = true;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        goodEndFXClip = sManager.addSound(goodEndFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop=true;

        for (int i = 0; i < 2; i++)
        {
            arrows[i].SetActive(false);
        }
        progressBarInitialY = bar.localPosition.y;
    }

    /// <summary>
    /// A press on the object named left_arrow sets goingLeft, and a press on any other object sets
    /// goingRight. The flag holds until the matching UP, so a held press steers on every frame.
    /// </summary>
    void moveLeftOrRight(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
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

        if (type == MouseEventType.UP && canClick)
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

    public void hitSomething(GameObject other)
    {
        if (other.name.Contains("GlowBlue"))
        {
            // The guard stops the decrement at 0.
            if (lampion.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex > 0)
            {
                lampion.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex -= 1;
            }
            sManager.Play(goodFXClip);

            Destroy(other);
            return;
        }

        // A hit from anything else spawns a poof 0.7 above the lampion, raises the index and takes
        // a life, but only while the index is below 4; at 4 such hits do nothing.
        if (lampion.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex < 4)
        {
            GameObject poof=Instantiate(poofEffect);
            poof.transform.position =new Vector3(lampion.transform.position.x, lampion.transform.position.y+.7f, 0);

            lampion.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex += 1;

            if (lampion.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex == 4)
            {
                Debug.Log("end game bad");
                isDead = true;
            }
            // die(0) runs only when the life count returned here is 0; otherwise the hit just
            // plays the bad sound.
            if(lifeHUD.decreaseLifes() == 0)
            {
                Debug.Log("end game bad");
                sManager.Play(badFXClip);
                isDead = true;
                canClick = false;
                die(0);
                return;

            }

            Debug.Log("bad hit");
            sManager.Play(badFXClip);
        }
    }

    void Update()
    {
        if (!isDead)
        {

            // Works out to (y + 2.75) / 103, which is 0 at y -2.75 and 1 at y 100.25. myValue is
            // initial * (1 - fraction), so with an initial -4 and a fraction of 0.5 the bar sits
            // at -2.
            float progressFraction = (lampion.transform.position.y + 2.75f) * 100 / 103 / 100;
            float myValue = progressBarInitialY+ (-1 * progressBarInitialY) * progressFraction;
            bar.localPosition = new Vector3(bar.localPosition.x, myValue, 0);

            lampion.transform.position = new Vector3(lampion.transform.position.x, lampion.transform.position.y + lampionSpeed, 0);
            myCamera.transform.position = new Vector3(myCamera.transform.position.x, myCamera.transform.position.y + lampionSpeed, -10);
            letterBoxCam.transform.position = new Vector3(letterBoxCam.transform.position.x, letterBoxCam.transform.position.y + lampionSpeed, -10);

            if (lampion.transform.position.y > 105.0f)
            {
                Debug.Log("end game good");
                isDead = true;
                canClick = false;
                sManager.Play(goodEndFXClip);
                endGameGood();
            }

            // Left is checked first, so holding both keys moves left. Each frame shifts x by 0.05
            // within -8.76 to 8.76 and tweens a 23 degree tilt, which eases back to 0 when the
            // lampion is not moving.
            if ((Input.GetKey(KeyCode.LeftArrow) && lampion.transform.position.x > -8.76) || (goingLeft && lampion.transform.position.x > -8.76))
            {
                lampion.transform.position = new Vector3(lampion.transform.position.x - 0.05f, lampion.transform.position.y, 0);
                lampion.transform.DORotate(new Vector3(0, 0, 23), 0.1f).SetEase(Ease.Linear);
            }
            else if ((Input.GetKey(KeyCode.RightArrow) && lampion.transform.position.x < 8.76) || (goingRight && lampion.transform.position.x < 8.76))
            {
                lampion.transform.position = new Vector3(lampion.transform.position.x + 0.05f, lampion.transform.position.y, 0);
                lampion.transform.DORotate(new Vector3(0, 0, -23), 0.1f).SetEase(Ease.Linear);
                
            }
            else lampion.transform.DORotate(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.Linear);
        }
    }

    void endGameGood()
    {
        // Runs after isDead is set, so Update no longer adds its per-frame climb and this 2 s
        // tween alone lifts the lampion 15 units; theEnd follows 0.3 s after the tween ends.
        lampion.transform.DOMove(new Vector3(lampion.transform.position.x, lampion.transform.position.y + 15, 0), 2).SetEase(Ease.Linear);
        Invoke("theEnd", 2.3f);
    }

    void theEnd()
    {
        die(1);
    }
}
