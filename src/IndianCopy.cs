/*
 * Runs a dress-up matching game. doGame gives each of four Indian slots a random variant. The
 * player opens one of four category panels with the buttons, and clicking a small item shows that
 * piece on the matching Aiurel slot. The done button compares all four slots. A full match plays
 * an effect and calls die(1) after 1.5 s. Otherwise a life is lost, and die(0) is called when none
 * remain. canClick and canClickOnCheck gate the three mouse handlers, and isOpen tracks which
 * panel state is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface;

public class IndianCopy : MainGameScript
{

    public GameObject finalEffect;
    public GameObject clickEffect;

    public GameObject doneBtn;
    public GameObject whiteBg;
    /// <summary>
    /// Index i of buttons must line up with index i of allSmall (blouse, pants, face paint,
    /// decoration). Start also uses buttons.Length to index Aiurel.
    /// </summary>
    public GameObject[] buttons = new GameObject[4];
    public GameObject[] blouseSmall = new GameObject[5];
    public GameObject[] pantsSmall = new GameObject[5];
    public GameObject[] facePaintSmall = new GameObject[5];
    public GameObject[] decorationSmall = new GameObject[5];

    /// <summary>
    /// The player's four slots in category order. Each stays hidden until a piece of that category
    /// is picked.
    /// </summary>
    public GameObject[] Aiurel = new GameObject[4];
    /// <summary>
    /// The target outfit, one slot per category, set randomly in doGame.
    /// </summary>
    public GameObject[] Indian = new GameObject[4];

    private bool canClick = true;

    /// <summary>
    /// Turned on by each dressUp click and off by each check press. After a failed check, another
    /// item must be clicked before done works again.
    /// </summary>
    private bool canClickOnCheck = false;

    private List<GameObject[]> allSmall = new List<GameObject[]>();

    public GameObject bigEffPos;

    /// <summary>
    /// A single shared flag, not per panel. While it is true, only the open panel's button keeps
    /// its collider.
    /// </summary>
    private bool isOpen = false;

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
        for (var i = 0; i < buttons.Length; i++)
        {
            buttons[i].AddComponent<MouseEventSystem>().MouseEvent += showOrHide;
            Aiurel[i].SetActive(false);
        }
        // This order fixes the category index used by showOrHide and the slot index in Aiurel.
        allSmall.Add(blouseSmall);
        allSmall.Add(pantsSmall);
        allSmall.Add(facePaintSmall);
        allSmall.Add(decorationSmall);

        for (var i = 0; i < allSmall.Count; i++)
        {
            for (var j = 0; j < allSmall[i].Length; j++)
            {
                allSmall[i][j].AddComponent<MouseEventSystem>().MouseEvent += dressUp;
            }
        }

        doneBtn.AddComponent<MouseEventSystem>().MouseEvent += check;

        doGame();
    }


    /// <summary>
    /// The loop has to cover all four slots, so a hidden slot or any differing CurrentChildIndex
    /// causes failure. For example, Indian [2,0,4,1] against shown Aiurel [2,0,4,1] succeeds, while
    /// [2,0,3,1] costs a life.
    /// </summary>
    private void check(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClickOnCheck)
        {
            canClickOnCheck = false;

            var anyMismatch = false;
            for (var i = 0; i < 4; i++)
            {
                // A slot still hidden has no piece picked, so it differs.
                if (!Aiurel[i].activeSelf || Indian[i].GetComponent<ObjectSequence>().CurrentChildIndex != Aiurel[i].GetComponent<ObjectSequence>().CurrentChildIndex)
                {
                    anyMismatch = true;
                }
            }


            if (!anyMismatch)
            {
                Debug.Log("end game good");
                // Blocks further dress-up and panel clicks. canClickOnCheck is already false, so
                // done cannot fire again either.
                canClick = false;
                GameObject.Instantiate(finalEffect).transform.position = bigEffPos.transform.position;
                sManager.Play(goodFXClip);
                Invoke("goodEnd", 1.5f);
            }
            else
            {
                // The returned life count decides the branch. Zero calls die(0) straight away,
                // with no bad sound played.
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

    private void goodEnd()
    {
        die(1);
    }

    /// <summary>
    /// The category comes from the item's name. Anything not matching blouse, pants or face paint
    /// falls through to decoration. The item's position in its array becomes the slot's
    /// CurrentChildIndex, so array order must match the Aiurel slot's child order.
    /// </summary>
    private void dressUp(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            var objIndex = 0;
            sManager.Play(clickFXClip);
            if (target.name.Contains("bluza"))
            {
                //Blouse
                Debug.Log("bluza");
                objIndex = System.Array.IndexOf(blouseSmall, target);
                Aiurel[0].SetActive(true);
                Aiurel[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)objIndex;
            }
            else if (target.name.Contains("pantaloni"))
            {
                //Pants
                Debug.Log("pantaloni");
                objIndex = System.Array.IndexOf(pantsSmall, target);
                Aiurel[1].SetActive(true);
                Aiurel[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)objIndex;
            }
            else if (target.name.Contains("fata"))
            {
                //FacePaint
                Debug.Log("fata");
                objIndex = System.Array.IndexOf(facePaintSmall, target);
                Aiurel[2].SetActive(true);
                Aiurel[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)objIndex;
            }
            else
            {
                //decoration
                Debug.Log("decor");
                objIndex = System.Array.IndexOf(decorationSmall, target);
                Aiurel[3].SetActive(true);
                Aiurel[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)objIndex;
            }
            // Sound and effect are shown for every pick, including re-picking the same item.
            GameObject.Instantiate(clickEffect).transform.position = target.transform.position;
            canClickOnCheck = true;
        }
    }

    /// <summary>
    /// A fresh Randomizer is built for each slot with the same bounds, and each slot's pick is cast
    /// to the uint CurrentChildIndex.
    /// </summary>
    private void doGame()
    {
        for (var i = 0; i < Indian.Length; i++)
        {
            var rand = new Randomizer(0, 4, false);
            Indian[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)rand.getRandom(false);
        }
    }


    /// <summary>
    /// The clicked button's index selects the category array. Opening slides its items, the button
    /// and the white background 2.649 units left over 0.1 s, and closing slides them back the same
    /// distance.
    /// </summary>
    private void showOrHide(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            var objIndex = System.Array.IndexOf(buttons, target);
            if (!isOpen)
            {
                for (var i = 0; i < allSmall[objIndex].Length; i++)
                {
                    allSmall[objIndex][i].transform.DOMove(new Vector3(allSmall[objIndex][i].transform.position.x - 2.649f, allSmall[objIndex][i].transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                }
                target.transform.DOMove(new Vector3(target.transform.position.x - 2.649f, target.transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                whiteBg.transform.DOMove(new Vector3(whiteBg.transform.position.x - 2.649f, whiteBg.transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                isOpen = true;

                // Disabling the other buttons means the next showOrHide call can only come from
                // this button, so closing always reverses the panel that was opened.
                for(int i = 0; i < buttons.Length; i++)
                {
                    if(objIndex != i)
                    {
                        buttons[i].GetComponent<BoxCollider2D>().enabled = false;
                    }
                }
            }
            else
            {
                for (var i = 0; i < allSmall[objIndex].Length; i++)
                {
                    allSmall[objIndex][i].transform.DOMove(new Vector3(allSmall[objIndex][i].transform.position.x + 2.649f, allSmall[objIndex][i].transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                }
                target.transform.DOMove(new Vector3(target.transform.position.x + 2.649f, target.transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                whiteBg.transform.DOMove(new Vector3(whiteBg.transform.position.x + 2.649f, whiteBg.transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                isOpen = false;
                // Closing re-enables every button, including the one just used.
                for (int i = 0; i < buttons.Length; i++)
                {
                        buttons[i].GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
