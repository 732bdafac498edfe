/*
 * Runs a timing game with four cans, each with a cap and a tea bag above it. Every three seconds
 * one random cap opens for two seconds. Clicking the bag over an open can scores; clicking any
 * other bag costs a life. A score stops the cap cycle and runs a chain of tweens: the bag drops,
 * steam appears, the can leaves and returns with a new frame, and the bag comes back. click then
 * restarts the cycle, and fifteen scores win the game.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Interface;
using UnityEngine;

public class TeaGame : MainGameScript
{
    /// <summary>
    /// Lines from each bag to a fixed point; Update keeps the second point on the bag.
    /// </summary>
    public LineRenderer[] linePoints = new LineRenderer[4];
    public GameObject[] cans = new GameObject[4];
    public GameObject[] caps = new GameObject[4];
    public GameObject[] teaBags = new GameObject[4];

    public GameObject steam;

    public LifeHUD lifeHUD;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;

    /// <summary>
    /// Cap opened by the last openCap; closeCap and nothing else closes that cap.
    /// </summary>
    private int openedCapNr;
    bool canClick = true;
    /// <summary>
    /// Which cans can take a bag now; indexed like teaBags.
    /// </summary>
    private bool[] isOpen = new bool[4];

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    /// <summary>
    /// Successful drops so far; 15 ends the game.
    /// </summary>
    private int counter;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;


        for (int i = 0; i < teaBags.Length; i++)
        {
            teaBags[i].AddComponent<MouseEventSystem>().MouseEvent += checkTheBag;
        }

        doGame();
    }

    /// <summary>
    /// Can, cap and bag at each index share one frame to start.
    /// </summary>
    private void doGame()
    {
        Randomizer rand = new Randomizer(0, 6);

        for (int i = 0; i < 4; i++)
        {
            int nr = rand.getRandom();

            cans[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)nr;
            caps[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)nr;
            teaBags[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)nr;
        }    

        // The three-second interval is longer than the two-second open time, so each cap closes
        // before the next opens.
        InvokeRepeating("openCap", 0f, 3f);
    }

    private void openCap()
    {     
        Randomizer rand = Randomizer.CreateRandomizer<EduUtils.GameUtil.RandomizerRules.SemiRandom>(0, 3);

        openedCapNr = rand.getRandom();
  
          caps[openedCapNr].transform
            .DORotate(new Vector3(0, 0, -90), .2f, RotateMode.Fast)
          .SetEase(Ease.Linear);

            isOpen[openedCapNr] = true;

        Invoke("closeCap", 2f);
    }

    private void closeCap()
    {
        caps[openedCapNr].transform
            .DORotate(new Vector3(0, 0, 0), .2f, RotateMode.Fast)
          .SetEase(Ease.Linear);

        isOpen[openedCapNr] = false;
    }

    private void checkTheBag(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {

            if (canClick)
            {
                // Position of the clicked bag in teaBags, which also indexes its can and cap.
                int index = System.Array.IndexOf(teaBags, target);

                if (isOpen[index] == true)
                {
                    canClick = false;

                    sManager.Play(goodFXClip);

                    target.transform.DOMove(new Vector3(target.transform.position.x, target.transform.position.y - 6.4f, 0), .3f)
                 .SetEase(Ease.Linear).OnComplete(() =>
                 {
                     disappear(target, index);
                 });

                    // Stops the open/close cycle, including a pending closeCap, so the chosen cap
                    // stays open for the drop.
                    CancelInvoke();
                }
                else
                {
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

        }
    }

    /// <summary>
    /// The bag is hidden and moved to y 7.2, above the scene, so goBack can slide it down to 4.88.
    /// Clearing isOpen keeps any can from scoring until the cycle restarts.
    /// </summary>
    private void disappear(GameObject targetTea, int index)
    {
        Instantiate(steam).transform.position = new Vector3(targetTea.transform.position.x, targetTea.transform.position.y - 1.5f);

        targetTea.SetActive(false);


        targetTea.transform.position = new Vector3(targetTea.transform.position.x, 7.2f);


        // The bag's new frame comes from a different range than the cans' frames in goBack.
        Randomizer rand = new Randomizer(0, 7);

        targetTea.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)rand.getRandom();

        isOpen = new bool[4];
            

        caps[index].transform
            .DORotate(new Vector3(0, 0, 0), .2f, RotateMode.Fast)
          .SetEase(Ease.Linear).SetDelay(.2f).OnComplete(() =>
          {
              hideTheCan(targetTea, index);
          });
    }


    /// <summary>
    /// Counts the score. Below fifteen it sends the can and cap down off-screen before goBack; at
    /// fifteen it ends the game after 0.4 s instead.
    /// </summary>
    private void hideTheCan(GameObject targetTea, int index)
    {
        counter++;

        if (counter == 15)
        {
            Debug.Log("END GAME GOOD");

            Invoke("goodEnd", 0.4f);
        }
        else
        {

            cans[index].transform.DOMove(new Vector3(cans[index].transform.position.x, -7.51f, 0), .2f)
            .SetEase(Ease.Linear).SetDelay(.4f).OnComplete(() =>
            {
                goBack(targetTea, index);
            });


            caps[index].transform.DOMove(new Vector3(caps[index].transform.position.x, -6.41f, 0), .2f)
                     .SetEase(Ease.Linear).SetDelay(.4f);
        }

    }

    private void goodEnd()
    {
        die(1);
    }

    /// <summary>
    /// Gives the can and cap a new shared frame and slides them, and the bag, back into place. The
    /// can's tween then calls click to resume play.
    /// </summary>
    private void goBack(GameObject targetTea, int index)
    {
        Randomizer rand = new Randomizer(0, 6);

        int nr = rand.getRandom();

        cans[index].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)nr;
        caps[index].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)nr;

        cans[index].transform.DOMove(new Vector3(cans[index].transform.position.x, -3.98f, 0), .2f)
            .SetEase(Ease.Linear).SetDelay(.4f).OnComplete(click);


        caps[index].transform.DOMove(new Vector3(caps[index].transform.position.x, -2.88f, 0), .2f)
                 .SetEase(Ease.Linear).SetDelay(.4f);

        targetTea.SetActive(true);
        targetTea.transform.DOMove(new Vector3(targetTea.transform.position.x, 4.88f), .2f)
            .SetEase(Ease.Linear).SetDelay(.4f);

    }

    /// <summary>
    /// Restarts the cap cycle, with the first cap opening at once.
    /// </summary>
    private void click()
    {
        canClick = true;

        InvokeRepeating("openCap", 0, 3);
    }
    void Update()
    {
        for (int i = 0; i < 4; i++)
        {
            linePoints[i].SetPosition(1, teaBags[i].transform.position);
        }
    }
}
