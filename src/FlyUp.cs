/*
 * Runs a vertical jumping game on a trampoline. Start sets up sound and hides the arrows, then
 * doGame dips the character and launches it with a physics force. Each frame, Update moves the
 * camera, arrows and progress bar with the character, applies left/right steering, and ends the
 * run with die(0) once the character drops below the trampoline. Trigger hits come in through
 * hitCloud. A normal cloud or the trampoline pushes the character up again. Any other cloud stops
 * input and plays a parachute descent, then ends with die(1). The isDead flag stops all Update
 * logic once either ending has started.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.Sound;

public class FlyUp : MainGameScript
{

    public GameObject aiurel;
    public GameObject[] arrows = new GameObject[2];
    public Transform bar;
    public GameObject rain;
    public Animator trambulina;
    public GameObject cam;

    public GameObject parachute;

    /// <summary>
    /// Read only by moveLeftOrRight. Cleared when a storm cloud is hit or the character falls, so
    /// steering flags stop changing.
    /// </summary>
    private bool canClick = true;
    /// <summary>
    /// Once true, Update skips all tracking, steering and the fall check.
    /// </summary>
    private bool isDead = false;

    public AudioClip bg;
    public AudioClip forceFX;
    public AudioClip stormFX;

    private SoundManager sManager = null;
    private SoundClip forceFXClip;
    private SoundClip stormFXClip;
    private SoundClip bgClip;
    // Use this for initialization
    void Start()
    {


        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        forceFXClip = sManager.addSound(forceFX, "SFX");
        stormFXClip = sManager.addSound(stormFX, "SFX");
        // Background layer volume works out to 0.3 × 0.42 = 0.126.
        sManager.getLayerByName("BACKGROUND").Volume = 0.3f*0.42f;
        sManager.Play(bgClip).loop = true;
        // Saved bar height that Update scales down toward zero as the character climbs.
        progressBarInitialY = bar.localPosition.y;

        for (var i = 0; i < 2; i++)
        {
            arrows[i].SetActive(false);
        }

        // Kept off during the opening dip and launch. Update turns it back on once the character's
        // y is inside the tracked range.
        trambulina.gameObject.GetComponent<BoxCollider2D>().enabled = false;



        doGame();




    }

    private void doGame()
    {
        // Drops the character 0.088 units over 0.15 s, then addForceToFly runs when the tween
        // completes.
        aiurel.transform.DOMove(new Vector3(aiurel.transform.position.x, aiurel.transform.position.y - 0.088f, 0), 0.15f).SetEase(Ease.Linear).OnComplete(addForceToFly);
        trambulina.Play("trambulina_down", 0);
    }

    private void addForceToFly()
    {
        aiurel.GetComponent<ObjectSequence>().CurrentChildIndex = 1;
        // The body must stop being kinematic before AddForce has any effect.
        aiurel.GetComponent<Rigidbody2D>().isKinematic = false;
        aiurel.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 700));
    }

    /// <summary>
    /// Set and cleared by moveLeftOrRight from on-screen arrow presses. Update checks them
    /// alongside the arrow keys.
    /// </summary>
    private bool goingLeft = false;
    private bool goingRight = false;



    /// <summary>
    /// A DOWN event on an object named "left" starts left movement. DOWN on any other target starts
    /// right movement. UP clears the same flag. Events are ignored once canClick is false.
    /// </summary>
    private void moveLeftOrRight(GameObject target, MouseEventType type)
    {

        if (type == MouseEventType.DOWN && canClick)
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

        if (type == MouseEventType.UP && canClick)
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


    public void hitCloud(GameObject cloud)
    {
        if (cloud.gameObject.name == "left" || cloud.gameObject.name == "right")
            return;
        Debug.Log("hit");
        // Names containing "nor" or "trambulina" count as bounce objects and add an upward force
        // of 2000. Any other trigger object takes the storm branch.
        if (cloud.name.Contains("nor") || cloud.name.Contains("trambulina"))
        {
            aiurel.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 2000), ForceMode2D.Force);

            sManager.Play(forceFXClip);
        }
        else
        {
            // Storm branch: input stops, a rain effect appears at the cloud, and the collider is
            // disabled so no further hits arrive.
            canClick = false;
            aiurel.transform.DORotate(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.Linear);

            GameObject.Instantiate(rain).transform.position = cloud.transform.position;
            aiurel.GetComponent<PolygonCollider2D>().enabled = false;


            parachute.SetActive(true);
            aiurel.GetComponent<ObjectSequence>().CurrentChildIndex = 0;
            // Slides the character down 13 units over 4 s. endGameGood is invoked at 4.5 s, after
            // this tween has finished.
            aiurel.transform.DOMove(new Vector3(aiurel.transform.position.x, aiurel.transform.position.y - 13), 4f).SetEase(Ease.Linear);
            aiurel.transform.DOPunchRotation(new Vector3(0, 0, 5), 4, 1, 0.1f);

            Invoke("endGameGood", 4.5f);

            // Setting isDead keeps Update's fall check from also calling endGameBad during the
            // parachute descent.
            isDead = true;

            sManager.Play(stormFXClip);
        }

    }

    private void endGameGood()
    {

        Destroy(aiurel);
        Debug.Log("endGameGood");
        die(1);
    }

    private void endGameBad()
    {

        Destroy(aiurel);
        Debug.Log("endGameBad");
        die(0);
    }


    float progressBarInitialY = 0;


    // Update is called once per frame
    void Update()
    {
        if (!isDead)
        {

            // Tracking only happens while y is between -4.11 and 153.42. Outside that band, the
            // camera, bar and speed clamp freeze at their last values.
            if (aiurel.transform.position.y > -4.11f && aiurel.transform.position.y < 153.42f)
            {
                trambulina.gameObject.GetComponent<BoxCollider2D>().enabled = true;
                // The camera sits 4.11 above the character, so at y = -4.11 the camera is at y =
                // 0.
                cam.transform.position = new Vector3(cam.transform.position.x, aiurel.transform.position.y + 4.11f, -10);
                for (var i = 0; i < arrows.Length; i++)
                {
                    arrows[i].transform.position = new Vector3(arrows[i].transform.position.x, aiurel.transform.position.y, 0);
                }

                // Fraction of a 160-unit climb measured from y = -4.11. For example, y = 75.89
                // gives 80 / 160 = 0.5, so res is half the initial bar height. At the top of the
                // band (153.42) the fraction is about 0.985.
                var progressPercentageY = (aiurel.transform.position.y + 4.11f) * 100 / 160f / 100;
                var res = progressBarInitialY + (-1) * progressBarInitialY * progressPercentageY;

                bar.localPosition = new Vector3(bar.localPosition.x, res, 0);
                // Caps the speed at 12 units per second while inside the band, whatever bounce
                // forces have been added.
                aiurel.GetComponent<Rigidbody2D>().velocity = Vector2.ClampMagnitude(aiurel.GetComponent<Rigidbody2D>().velocity, 12);

            }
            // Each frame moves 0.1 units while x is still above -7.53 (left) or below 8.52
            // (right), so the character can overshoot a bound by up to one step. Left wins when
            // both directions are held.
            if (Input.GetKey(KeyCode.LeftArrow) && aiurel.transform.position.x > -7.53f || goingLeft && aiurel.transform.position.x > -7.53)
            {
                aiurel.transform.position = new Vector3(aiurel.transform.position.x - 0.1f, aiurel.transform.position.y, 0);
                aiurel.transform.DORotate(new Vector3(0, 0, 18), 0.1f).SetEase(Ease.Linear);
            }
            else if (Input.GetKey(KeyCode.RightArrow) && aiurel.transform.position.x < 8.52f || goingRight && aiurel.transform.position.x < 8.52f)
            {
                aiurel.transform.position = new Vector3(aiurel.transform.position.x + 0.1f, aiurel.transform.position.y, 0);
                aiurel.transform.DORotate(new Vector3(0, 0, -18), 0.1f).SetEase(Ease.Linear);
            }
            else
            {
                aiurel.transform.DORotate(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.Linear);
            }

            // Falling below the trampoline's y ends the run through endGameBad.
            if (aiurel.transform.position.y < trambulina.transform.position.y)
            {
                isDead = true;
                canClick = false;
                endGameBad();
            }
        }
    }
}
