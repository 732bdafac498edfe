/*
 * Runs a click game where characters pop up at seven fixed points, stay briefly and sink away.
 * Start sets up sounds and calls doGame, which repeats slideUp; each spawn tweens up, goDown holds
 * it for a time that depends on counter, sinks it and destroyIt removes it. checkHit, attached in
 * goDown, shows a splash on mouse-up and either raises counter or costs a life. counter speeds
 * spawning, shortens stays and mixes in kangoo spawns; 17 good hits ends with die(1), no lives
 * left with die(0).
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class CangooBelly : EduUtils.Interface.MainGameScript
{
    public Camera cam;
    public GameObject tinta;
    public GameObject [] allSplash = new GameObject[4];
    public GameObject aiurel;
    public GameObject kangoo;
    public int counter;
    public LifeHUD lifeHUD;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;


    /// <summary>
    /// Four spawn points on an upper row and three on a lower row, all at z 0; randNr indexes this
    /// array.
    /// </summary>
    private Vector3[] pos = { new Vector3(-7.2f, 1.0515f, 0), new Vector3(-2.315268f, 1.0515f, 0), new Vector3(2.604732f, 1.0515f, 0), new Vector3(7.274732f, 1.0515f, 0),
                           new Vector3(-4.825268f, -4.202464f, 0), new Vector3(-0.2252679f, -4.202464f, 0), new Vector3(4.914732f, -4.202464f, 0)};
    
    private Randomizer posRand = new Randomizer(0, 6);
    private Randomizer splashRand = new Randomizer(0, 3);
    private int randNr;
    private int splashNr;
    private GameObject splash;
    /// <summary>
    /// Set to false only on the winning hit, after which mouse-ups are ignored.
    /// </summary>
    private bool canClick = true;
    private SoundManager sManager;

    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    private SoundClip bgClip;

    // Start is called before the first frame update
    private void Start()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        cam = Camera.main;
        doGame();
    }
    void doGame()
    {
        // First spawn after 1 s, then one every 5 s until slideUp reschedules itself.
        InvokeRepeating("slideUp", 1.0f, 5.0f);
    }
    void slideUp()
    {
        randNr = posRand.getRandom();
        Randomizer aiurelSau = new Randomizer(0, 1);
        GameObject toSpawn;
        

        // CancelInvoke with no arguments also drops any pending destroySplash. Each threshold
        // restarts the timer with a delay one second longer than the new interval. At counter 3,
        // the next spawn comes after 5 s, then every 4 s; while counter stays at exactly 3, every
        // call restarts the timer, so spawns stay 5 s apart.
        if(counter == 3)
        {
            CancelInvoke();
            InvokeRepeating("slideUp", 5.0f, 4.0f);
        }else if(counter == 5)
        {
            CancelInvoke();
            InvokeRepeating("slideUp", 4.0f, 3.0f);
        }else if(counter == 7)
        {
            CancelInvoke();
            InvokeRepeating("slideUp", 3.0f, 2.0f);
        } else if (counter == 10)
        {
            CancelInvoke();
            InvokeRepeating("slideUp", 2.0f, 1.0f);
        }


        // Below 3 hits only aiurel spawns; from 3 on, aiurelSau chooses between aiurel and kangoo.
        if (counter < 3)
        {
            toSpawn = Instantiate(aiurel);
        }
        else if(counter < 5 && counter > 2)
        {
            if(aiurelSau.getRandom()== 0)
            {
                toSpawn = Instantiate(aiurel);
            }
            else
            {
                toSpawn = Instantiate(kangoo);
            }
        }else if(counter < 8 && counter > 4)
        {
            if (aiurelSau.getRandom() == 0)
            {
                toSpawn = Instantiate(aiurel);
            }
            else
            {
                toSpawn = Instantiate(kangoo);
            }
        }
        else
        {
            if (aiurelSau.getRandom() == 0)
            {
                toSpawn = Instantiate(aiurel);
            }
            else
            {
                toSpawn = Instantiate(kangoo);
            }
        }
        
        toSpawn.transform.position = pos[randNr];

        // The object rises 1.137 over 0.15 s, and goDown runs only once the rise has finished.
        toSpawn.transform.DOMove(new Vector3(toSpawn.transform.position.x, toSpawn.transform.position.y+1.137f, 0), 0.15f).SetEase(Ease.Linear).OnComplete(() => { goDown(toSpawn); });
    }
    void goDown(GameObject target)
    {
        // Stay time shrinks as counter grows: 3 s below 3, 2 s for 3–5, 1.5 s for 6–7 and 1 s from
        // 8. The sink then undoes the 1.137 rise.
        if (counter < 3)
        {
            target.transform.DOMove(new Vector3(target.transform.position.x, target.transform.position.y-1.137f, 0), 0.15f).SetEase(Ease.Linear).
                    SetDelay(3.0f).OnComplete(() => destroyIt(target));
            Invoke("destroySplash", 3.0f);
        }
        else if (counter < 6 && counter> 2)
        {
            target.transform.DOMove(new Vector3(target.transform.position.x, target.transform.position.y-1.137f, 0), 0.15f).SetEase(Ease.Linear).
                    SetDelay(2.0f).OnComplete(() => destroyIt(target));
            Invoke("destroySplash", 2.0f);
        }else if (counter < 8 && counter > 5)
        {
            target.transform.DOMove(new Vector3(target.transform.position.x, target.transform.position.y-1.137f, 0), 0.15f).SetEase(Ease.Linear).
                    SetDelay(1.5f).OnComplete(() => destroyIt(target));
            Invoke("destroySplash", 1.5f);
        }
        else
        {
            target.transform.DOMove(new Vector3(target.transform.position.x, target.transform.position.y - 1.137f, 0), 0.15f).SetEase(Ease.Linear).
                    SetDelay(1.0f).OnComplete(() => destroyIt(target));
            Invoke("destroySplash", 1.0f);
        }


        target.GetOrAddComponent<MouseEventSystem>().MouseEvent += checkHit;
    }

    void checkHit(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_UP && canClick)
        {
            // Unsubscribing first means each character can score or cost a life at most once.
            target.GetComponent<MouseEventSystem>().MouseEvent -= checkHit;
            target.GetComponent<ObjectSequence>().CurrentChildIndex = 1;
            splashNr = splashRand.getRandom();
            // Only the latest splash is held in the splash field; each splash is a child of its
            // character, so it goes with that character at the latest.
            splash = Instantiate(allSplash[splashNr]);
            splash.transform.SetParent(target.transform, true);

            splash.transform.position = new Vector3(target.transform.position.x, target.transform.position.y +0.7f, 0);



            // Unity names Instantiate copies with a (Clone) suffix, so only spawns of an object
            // named aiurel count as good hits.
            if(target.name == "aiurel(Clone)")
            {
                Debug.Log("good Hit");
                sManager.Play(goodFXClip);
                counter = counter + 1;

                // Stopping input, the timer and every tween before die(1) means no running sink
                // completes, so destroyIt is not reached.
                if(counter == 17)
                {
                    Debug.Log("End Game Good");
                    canClick = false;
                    CancelInvoke();
                    DG.Tweening.DOTween.KillAll();
                    die(1);
                    return;
                }
            }else
            {
                // When decreaseLifes returns 0, die(0) runs and the bad sound is skipped.
                if(lifeHUD.decreaseLifes() == 0)
                {
                    Debug.Log("end game bad");
                    die(0);
                    return;
                }
                Debug.Log("bad hit");
                sManager.Play(badFXClip);
            }


        }


    }
    void destroySplash()
    {
        
        // A splash destroyed together with its parent character compares equal to null under
        // Unity's overloaded check, so it is skipped.
        if (splash != null)
        {
            Destroy(splash);
        }
    }
    void destroyIt(GameObject target)
    {

        Destroy(target);
    }

    // Update is called once per frame
    void Update()
    {
        tinta.transform.position = cam.ScreenToWorldPoint(Input.mousePosition);
        // The mouse position has a z of 0, so ScreenToWorldPoint returns a point on the camera's
        // plane; resetting z to 0 puts tinta in the game plane.
        tinta.transform.position = new Vector3(tinta.transform.position.x, tinta.transform.position.y, 0);
    }
}
