/*
 * Drives a screen where each of four buttons slides out its own panel of five items. Picking an
 * item either tints whiteBg or shows formBig, flowerBig or snurBig with a child index that matches
 * the item. Start registers the sounds and attaches a MouseEventSystem handler to every button,
 * item and the done button. doGame then sets the start state. The four panels share isOut, nowOpen
 * and the cadru object, so only one can be out at a time. Any pick arms the done button, which
 * locks input, plays an effect and calls die(1) one second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Events;
using Random = UnityEngine.Random;
using EduUtils.Visual;
using System.Linq;

using EduUtils.Sound;

public class EvantaiGame : MainGameScript
{
    /// <summary>
    /// Order matters. Start hooks index 0 to the colour panel, 1 to form, 2 to flowers and 3 to
    /// snur, and each panel handler switches off the other three buttons' colliders by these
    /// indices.
    /// </summary>
    public GameObject[] buttons = new GameObject[4];
    /// <summary>
    /// In this array and the three that follow, an item's index is what its pick applies: a
    /// colorBig slot or a big object's child index.
    /// </summary>
    public GameObject[] colorSmall = new GameObject[5];
    public GameObject[] formSmall = new GameObject[5];
    public GameObject[] flowerSmall = new GameObject[5];
    public GameObject[] snurSmall = new GameObject[5];

    /// <summary>
    /// Entry i is the tint applied when colorSmall[i] is picked, so it needs one entry for each of
    /// the five wired colour items.
    /// </summary>
    public Color[] colorBig= new Color[]{new Color(203f/255f,185f/255f,231f/255f),new Color(225f/255f,243f/255f,123f/255f),new Color(1,196f/255f,93f/255f),new Color(148/255f, 238f/255f, 181f/255f),new Color(1f,135f/255f,123f/255f)};
    //yellow 225 243 123
    //orange 255 196 93
    //green 148 238 181
    //red 255 135 123

    public GameObject finalEffect;
    /// <summary>
    /// A new copy is instantiated at the picked item's position on every pick.
    /// </summary>
    public GameObject clickEffect;
    /// <summary>
    /// Its press does nothing until canClickOnBif has been set by a pick.
    /// </summary>
    public GameObject doneBtn;


    /// <summary>
    /// Set by any pick on any panel and cleared when the done button is pressed, so the done button
    /// needs at least one pick first and then works only once.
    /// </summary>
    private bool canClickOnBif = false;
    /// <summary>
    /// isOut is shared by all four panels, and nowOpen holds the button whose panel is open or
    /// sliding back.
    /// </summary>
    private bool isOut = false;

    /// <summary>
    /// Holds at most one entry: the open branches add to it only when it is empty, and back
    /// replaces it with an empty list.
    /// </summary>
    private List<GameObject> nowOpen;

    /// <summary>
    /// These three are hidden by doGame and shown on the first pick from their panel; each needs an
    /// ObjectSequence component, which the pick handlers set.
    /// </summary>
    public GameObject formBig;
    public GameObject flowerBig;
    public GameObject snurBig;

    /// <summary>
    /// Tinted through its _2dxFX_Color component by colour picks, and also the spot where the final
    /// effect is spawned.
    /// </summary>
    public GameObject whiteBg;

    /// <summary>
    /// Slides 2.6 units together with whichever panel opens or closes.
    /// </summary>
    public GameObject cadru;
    /// <summary>
    /// Cleared only by endGame; every panel and pick handler checks it, so once the done button is
    /// pressed all further clicks are ignored.
    /// </summary>
    private bool canClick = true;


    public AudioClip bg, goodFX, clickFX;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;
    private SoundClip bgClip;

    /// <summary>
    /// Every MouseEventSystem is added here, so each object gets exactly one handler. doGame runs
    /// last, which leaves nowOpen empty before any click can arrive.
    /// </summary>
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        buttons[0].AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(showOrHideTheColors);
        buttons[1].AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(showOrHideTheForm);
        buttons[2].AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(showOrHideTheFlowers);
        buttons[3].AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(showOrHideTheSnur);

        // Wires indices 0 to 4 of all four item arrays in one pass, so each array must hold at
        // least five objects or this loop throws.
        for (int i = 0; i < 5; i++)
        {
            colorSmall[i].AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(colorTheEvantai);
            formSmall[i].AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(putFormOnTheEvantai);
            flowerSmall[i].AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(putFlowerOnTheEvantai);
            snurSmall[i].AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(putSnurOnTheEvantai);
        }

        doneBtn.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(endGame);

        doGame();
    }

    /// <summary>
    /// Runs only on a press after some pick. It clears canClick and canClickOnBif at once, so
    /// repeated presses and further picks do nothing during the one-second wait before theEnd.
    /// </summary>
    void endGame(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClickOnBif)
        {
            Debug.Log("END GAME GOOD");
            Instantiate(finalEffect).transform.position = whiteBg.transform.position;
            canClick = false;
            canClickOnBif = false;
            sManager.Play(goodFXClip);
            // Invoke looks up theEnd by this name string, so renaming that method means die is
            // never reached.
            Invoke("theEnd", 1f);
        }
    }

    void theEnd()
    {
        die(1);
    }

    /// <summary>
    /// Sets the starting state: an empty nowOpen, which every open branch requires, and the three
    /// big objects hidden until their first pick. The colour panel has no big object; it only tints
    /// whiteBg.
    /// </summary>
    void doGame()
    {
        nowOpen = new List<GameObject>();
        formBig.SetActive(false);
        flowerBig.SetActive(false);
        snurBig.SetActive(false);
    }

    void showOrHideTheColors(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            // The open branch needs no panel open or sliding back; the close branch needs this
            // button's own panel open. Clicks on any other button meanwhile are ignored.
            if (!isOut && nowOpen.Count == 0)
            {
                // Targets come from current positions, so each object lands 2.6 units right of
                // where it stands when clicked. For example, a button at x -7 ends at x -4.4 after
                // 0.2 s.
                target.transform.DOMove(new Vector3(target.transform.position.x+2.6f, target.transform.position.y, 0), 0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x + 2.6f, cadru.transform.position.y, 0), 0.2f);
                for (int i = 0; i < colorSmall.Length; i++)
                {
                    colorSmall[i].transform.DOMove(new Vector3(colorSmall[i].transform.position.x + 2.6f, colorSmall[i].transform.position.y, 0), 0.2f);
                }
                isOut = true;

                // The loop starts at 1 so that this button, index 0, stays clickable and can close
                // its panel.
                for (int i = 1; i < buttons.Length; i++)
                {
                    buttons[i].GetComponent<BoxCollider2D>().enabled = false;
                }
                // The close branch recognises this button through Contains on this entry.
                nowOpen.Add(target);
            }
            else if (isOut && nowOpen.Contains(target))
            {
                // Mirrors the open slide with -2.6, so an open followed by a close brings each
                // object back to where it stood before opening.
                target.transform.DOMove(new Vector3(target.transform.position.x - 2.6f, target.transform.position.y, 0), 0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x - 2.6f, cadru.transform.position.y, 0), 0.2f);
                for (int i = 0; i < colorSmall.Length; i++)
                {
                    // nowOpen is cleared only when these tweens finish, once per item. Opening
                    // any panel during the 0.2 s slide is refused as the list still holds this one.
                    colorSmall[i].transform.DOMove(new Vector3(colorSmall[i].transform.position.x-2.6f, colorSmall[i].transform.position.y, 0), 0.2f).OnComplete(back);
                }
                // isOut drops here at once while nowOpen waits for the tweens, so a second click
                // on this button during the slide matches neither branch.
                isOut = false;

                for (int i = 1; i < buttons.Length; i++)
                {
                    buttons[i].GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Same open and close steps as showOrHideTheColors, applied to formSmall. Here buttons 0, 2
    /// and 3 lose their colliders, which leaves this button, index 1, clickable.
    /// </summary>
    void showOrHideTheForm(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            if (!isOut && nowOpen.Count == 0)
            {
                target.transform.DOMove(new Vector3(target.transform.position.x + 2.6f, target.transform.position.y, 0), 0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x + 2.6f, cadru.transform.position.y, 0), 0.2f);
                for (int i = 0; i < formSmall.Length; i++)
                {
                    formSmall[i].transform.DOMove(new Vector3(formSmall[i].transform.position.x + 2.6f, formSmall[i].transform.position.y, 0), 0.2f);
                }
                isOut = true;
                
                buttons[0].GetComponent<BoxCollider2D>().enabled = false;
                buttons[2].GetComponent<BoxCollider2D>().enabled = false;
                buttons[3].GetComponent<BoxCollider2D>().enabled = false;

                nowOpen.Add(target);
            }
            else if (isOut && nowOpen.Contains(target))
            {
                target.transform.DOMove(new Vector3(target.transform.position.x - 2.6f, target.transform.position.y, 0), 0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x - 2.6f, cadru.transform.position.y, 0), 0.2f);
                for (int i = 0; i < formSmall.Length; i++)
                {
                    formSmall[i].transform.DOMove(new Vector3(formSmall[i].transform.position.x - 2.6f, formSmall[i].transform.position.y, 0), 0.2f).OnComplete(back);
                }
                isOut = false;

                buttons[0].GetComponent<BoxCollider2D>().enabled = true;
                buttons[2].GetComponent<BoxCollider2D>().enabled = true;
                buttons[3].GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Same steps for flowerSmall; buttons 0, 1 and 3 are switched off, leaving buttons[2]
    /// clickable.
    /// </summary>
    void showOrHideTheFlowers(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            if (!isOut && nowOpen.Count == 0)
            {
                target.transform.DOMove(new Vector3(target.transform.position.x + 2.6f, target.transform.position.y, 0), 0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x + 2.6f, cadru.transform.position.y, 0), 0.2f);
                for (int i = 0; i < flowerSmall.Length; i++)
                {
                    flowerSmall[i].transform.DOMove(new Vector3(flowerSmall[i].transform.position.x + 2.6f, flowerSmall[i].transform.position.y, 0), 0.2f);
                }
                isOut = true;

                buttons[0].GetComponent<BoxCollider2D>().enabled = false;
                buttons[1].GetComponent<BoxCollider2D>().enabled = false;
                buttons[3].GetComponent<BoxCollider2D>().enabled = false;

                nowOpen.Add(target);
            }
            else if (isOut && nowOpen.Contains(target))
            {
                target.transform.DOMove(new Vector3(target.transform.position.x - 2.6f, target.transform.position.y, 0), 0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x - 2.6f, cadru.transform.position.y, 0), 0.2f);
                for (int i = 0; i < flowerSmall.Length; i++)
                {
                    flowerSmall[i].transform.DOMove(new Vector3(flowerSmall[i].transform.position.x - 2.6f, flowerSmall[i].transform.position.y, 0), 0.2f).OnComplete(back);
                }
                isOut = false;

                buttons[0].GetComponent<BoxCollider2D>().enabled = true;
                buttons[1].GetComponent<BoxCollider2D>().enabled = true;
                buttons[3].GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Same steps for snurSmall; the loops cover indices 0 to 2, leaving buttons[3] clickable.
    /// </summary>
    void showOrHideTheSnur(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            if (!isOut && nowOpen.Count == 0)
            {
                target.transform.DOMove(new Vector3(target.transform.position.x + 2.6f, target.transform.position.y, 0), 0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x + 2.6f, cadru.transform.position.y, 0), 0.2f);
                for (int i = 0; i < snurSmall.Length; i++)
                {
                    snurSmall[i].transform.DOMove(new Vector3(snurSmall[i].transform.position.x + 2.6f, snurSmall[i].transform.position.y, 0), 0.2f);
                }
                isOut = true;

                for (int i = 0; i < 3; i++)
                {
                    buttons[i].GetComponent<BoxCollider2D>().enabled = false;
                }
                nowOpen.Add(target);
            }
            else if (isOut && nowOpen.Contains(target))
            {
                target.transform.DOMove(new Vector3(target.transform.position.x - 2.6f, target.transform.position.y, 0), 0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x - 2.6f, cadru.transform.position.y, 0), 0.2f);
                for (int i = 0; i < snurSmall.Length; i++)
                {
                    snurSmall[i].transform.DOMove(new Vector3(snurSmall[i].transform.position.x - 2.6f, snurSmall[i].transform.position.y, 0), 0.2f).OnComplete(back);
                }
                isOut = false;

                for (int i = 0; i < 3; i++)
                {
                    buttons[i].GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Set as OnComplete on each item tween of a close, so it runs five times per close; every run
    /// only replaces nowOpen with an empty list, so the repeats change nothing further. Only after
    /// this can a panel open again.
    /// </summary>
    void back()
    {
        nowOpen = new List<GameObject>();
    }

    /// <summary>
    /// target is always one of colorSmall, since only those objects got this handler, so index runs
    /// from 0 to 4 and picks the same slot in colorBig. For example, the third item, index 2,
    /// applies colorBig[2] = (1, 196/255, 93/255).
    /// </summary>
    void colorTheEvantai(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            Instantiate(clickEffect).transform.position = target.transform.position;
            sManager.Play(clickFXClip);
            int index = Array.IndexOf(colorSmall, target);
            whiteBg.GetComponent<_2dxFX_Color>()._Color = colorBig[index];
            // A single pick from any panel is enough to arm the done button.
            canClickOnBif = true;
        }
    }
    /// <summary>
    /// Shows formBig on its first pick and then sets its ObjectSequence index to the item's
    /// position in formSmall; later picks only change that index. For example, picking formSmall[3]
    /// sets CurrentChildIndex to 3.
    /// </summary>
    void putFormOnTheEvantai(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            Instantiate(clickEffect).transform.position = target.transform.position;
            sManager.Play(clickFXClip);
            int index = Array.IndexOf(formSmall, target);
            if (!formBig.activeSelf)
            {
                formBig.SetActive(true);
            }
            formBig.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex =(uint)index;
            canClickOnBif = true;
        }
    }

    /// <summary>
    /// Same steps as putFormOnTheEvantai, using flowerSmall and flowerBig.
    /// </summary>
    void putFlowerOnTheEvantai(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            Instantiate(clickEffect).transform.position = target.transform.position;
            sManager.Play(clickFXClip);
            int index = Array.IndexOf(flowerSmall, target);
            if (!flowerBig.activeSelf)
            {
                flowerBig.SetActive(true);
            }
            flowerBig.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex = (uint)index;
            canClickOnBif = true;
        }
    }

    /// <summary>
    /// Same steps, using snurSmall and snurBig.
    /// </summary>
    void putSnurOnTheEvantai(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            Instantiate(clickEffect).transform.position = target.transform.position;
            sManager.Play(clickFXClip);
            int index = Array.IndexOf(snurSmall, target);
            if (!snurBig.activeSelf)
            {
                snurBig.SetActive(true);
            }
            snurBig.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex = (uint)index;
            canClickOnBif = true;
        }
    }

    /// <summary>
    /// Empty: the work of this class runs in the mouse handlers and the tween and Invoke callbacks.
    /// </summary>
    void Update()
    {
        
    }
}
