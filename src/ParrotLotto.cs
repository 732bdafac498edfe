/*
 * Plays a five-round matching game. Five upper half-cards get random frames from 0 to 19, and each
 * round the one at index counter blinks while the five lower half-cards are shuffled and dealt one
 * matching card plus distractors. Clicking the match plays good feedback, reveals the full card
 * and, after delays, advances counter and rounds. A wrong click costs a life, and at zero lives
 * die(0) follows, while five solved rounds call die(1). On EASY only the frame must match; on
 * other levels number circles are dealt too and both must match. Frames form blocks of four, and
 * each block maps to one full card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface;

public class ParrotLotto : MainGameScript
{
    public GameObject[] fullCardUp = new GameObject[5];
    public GameObject[] halfCardUp = new GameObject[5];
    public GameObject[] halfCardDown = new GameObject[5];
    public GameObject[] numbersUpperUp = new GameObject[5];
    public GameObject[] circlesUpperUp = new GameObject[5];
    public GameObject[] numbersUpperDown = new GameObject[5];
    public GameObject[] circlesUpperDown = new GameObject[5];
    public GameObject[] numbersDown = new GameObject[5];
    public GameObject[] circlesDown = new GameObject[5];
    public Animator parrot;
    public GameObject effect;
    bool canClick = true;
    /// <summary>
    /// Target frames range from 0 to 19, which is five blocks of four that showUp turns into
    /// full-card indices 0 to 4.
    /// </summary>
    Randomizer upCardRand = new Randomizer(0, 19, false);
    int upCardFrNr;
    List<int> correctFrames = new List<int>();
    /// <summary>
    /// Gives the position of the success effect for each round, indexed by counter like the
    /// upper-card arrays.
    /// </summary>
    Vector3[] effectPos = new Vector3[5]
    {
        new Vector3(-0.9118168f, 0.14f, 0),
        new Vector3(0.27f, -1.45f, 0),
        new Vector3(2.26f, -2, 0),
        new Vector3(4.29f, -1.17f, 0),
        new Vector3(5.12f, 0.41f, 0)
    };

    Randomizer numbersFrRand = new Randomizer(0, 9, false);
    int numbersFr;
    List<int> correctNumbers = new List<int>();
    /// <summary>
    /// counter indexes correctFrames, correctNumbers and the upper-card arrays for the current
    /// round. counter and rounds both advance in reloadGame, which keeps counter in the range 0 to
    /// 4.
    /// </summary>
    int counter;
    /// <summary>
    /// Holds the lower cards already clicked wrongly this round. checkCard ignores them, so one
    /// wrong card costs at most one life, and doGame clears the list each round.
    /// </summary>
    List<GameObject> clickedAlready = new List<GameObject>();
    int rounds;
    public LifeHUD lifeHUD;

    // sound
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip bgClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        for (int i = 0; i < 5; i++)
        {
            fullCardUp[i].SetActive(false);
            numbersUpperDown[i].SetActive(false);
            circlesUpperDown[i].SetActive(false);
            // Handlers are added before doGame shuffles halfCardDown. checkCard receives the
            // clicked object and looks up its current slot with Array.IndexOf, so the shuffle does
            // not break them.
            halfCardDown[i].AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(checkCard);
        }
        startGame();
    }

    /// <summary>
    /// All five targets are picked up front, and each round later reads only index counter.
    /// </summary>
    void startGame()
    {
        for (int i = 0; i < 5; i++)
        {
            upCardFrNr = upCardRand.getRandom();
            correctFrames.Add(upCardFrNr);
            halfCardUp[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)upCardFrNr;
            // Outlines start off so that blink's toggle begins from a known state.
            halfCardUp[i].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled = false;
            // Target numbers from 0 to 9 are drawn only on MEDIUM. doGameBig and the non-EASY
            // branch of checkCard read correctNumbers[counter].
            if (DificultyLevel.SelectedDifficulty == (int)Dif.MEDIUM)
            {
                numbersFr = numbersFrRand.getRandom();
                numbersUpperUp[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)numbersFr;
                correctNumbers.Add(numbersFr);
            }
        }
        doGame();
    }

    void doGame()
    {
        clickedAlready = new List<GameObject>();
        canClick = true;
        // blink toggles the target card's outline every 0.4 seconds until the CancelInvoke in
        // checkCard stops it on a correct click. doGame restarts it each round.
        InvokeRepeating("blink", 0.0f, 0.4f);

        // The lower cards are shuffled first, so slot 0, which the dealing methods always give the
        // correct card, is a random object on screen.
        ArrayUtils.randomize(ref halfCardDown);
        // On MEDIUM the circles are reordered too. checkCard pairs a card with a circle by their
        // shared index.
        if (DificultyLevel.SelectedDifficulty == (int)Dif.MEDIUM)
        {
            ArrayUtils.randomizeSameOrder(ref circlesDown);
        }

        if (DificultyLevel.SelectedDifficulty == (int)Dif.EASY)
        {
            doGameMiddle();
            return;
        }
        doGameBig();
    }

    /// <summary>
    /// Deals an EASY round. Slot 0 gets the target frame, slot 1 another frame from the same block
    /// of four, slot 2 the frame one block away, and slots 3 and 4 frames from other blocks, so
    /// only slot 0 matches. For target 5, slot 1 is one of 4, 6 or 7, slot 2 is 9, and slots 3 and
    /// 4 come from 0 to 3 or 8 to 19 but never 9.
    /// </summary>
    void doGameMiddle()
    {
        for (int i = 0; i < 5; i++)
        {
            numbersDown[i].SetActive(false);
            circlesDown[i].SetActive(false);
            numbersUpperUp[i].SetActive(false);
            circlesUpperUp[i].SetActive(false);
        }
        
        halfCardDown[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctFrames[counter];
        if (correctFrames[counter] < 4)
        {
            Randomizer r = new Randomizer(0, 3, false);
            int r1 = r.getRandom();
            while(r1 == correctFrames[counter])
            {
                r1 = r.getRandom();
            }
            halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r1;
            halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] + 4);
            Randomizer r2 = new Randomizer(4, 19, false);
            int r3 = 0;
            for (int i = 3; i < 5; i++)
            {
                r3 = r2.getRandom();
                if(r3 != (correctFrames[counter] + 4))
                {
                    halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r3;
                }
                else
                {
                    // Stepping i back redraws this slot when the draw equals slot 2's frame, so
                    // that frame is not repeated.
                    i--;
                    continue;
                }
            }
            return;
        }
        if (correctFrames[counter] < 8 && correctFrames[counter] > 3)
        {
            Randomizer r = new Randomizer(4, 7, false);
            int r1 = r.getRandom();
            while (r1 == correctFrames[counter])
            {
                r1 = r.getRandom();
            }
            halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r1;
            halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] + 4);
            for (int i = 3; i < 5; i++)
            {
                // A coin flip picks a lower or a higher block for each remaining distractor. Only
                // the higher range can contain slot 2's frame, so only that range needs the retry.
                Randomizer r2 = new Randomizer(0, 1, false);
                if (r2.getRandom() == 0)
                {
                    Randomizer r3 = new Randomizer(0, 3, false);
                    halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r3.getRandom();
                }
                else
                {
                    Randomizer r3 = new Randomizer(8, 19, false);
                    int r5 = r3.getRandom();
                    if (r5 != (correctFrames[counter] + 4))
                    {
                        halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r5;
                    }
                    else
                    {
                        i--;
                        continue;
                    }
                }
            }
            return;
        }
        if (correctFrames[counter] < 12 && correctFrames[counter] > 7)
        {
            Randomizer r = new Randomizer(8, 11, false);
            int r1 = r.getRandom();
            while (r1 == correctFrames[counter])
            {
                r1 = r.getRandom();
            }
            halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r1;
            halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] + 4);
            for (int i = 3; i < 5; i++)
            {
                Randomizer r2 = new Randomizer(0, 1, false);
                if (r2.getRandom() == 0)
                {
                    Randomizer r3 = new Randomizer(0, 7, false);
                    halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r3.getRandom();
                }
                else
                {
                    Randomizer r3 = new Randomizer(12, 19, false);
                    int r5 = r3.getRandom();
                    if (r5 != (correctFrames[counter] + 4))
                    {
                        halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r5;
                    }
                    else
                    {
                        i--;
                        continue;
                    }
                }
            }
            return;
        }
        if (correctFrames[counter] < 16 && correctFrames[counter] > 11)
        {
            Randomizer r = new Randomizer(12, 15, false);
            int r1 = r.getRandom();
            while (r1 == correctFrames[counter])
            {
                r1 = r.getRandom();
            }
            halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r1;
            halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] + 4);
            for (int i = 3; i < 5; i++)
            {
                Randomizer r2 = new Randomizer(0, 1, false);
                if (r2.getRandom() == 0)
                {
                    Randomizer r3 = new Randomizer(0, 11, false);
                    halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r3.getRandom();
                }
                else
                {
                    Randomizer r3 = new Randomizer(16, 19, false);
                    int r5 = r3.getRandom();
                    if (r5 != (correctFrames[counter] + 4))
                    {
                        halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r5;
                    }
                    else
                    {
                        i--;
                        continue;
                    }
                }
            }
            return;
        }
        // Frames 16 to 19 have no block above, so slot 2 takes the frame from the block below
        // (-4). The remaining distractors come from 0 to 15, excluding that frame.
        Randomizer rr = new Randomizer(16, 19, false);
        int rr1 = rr.getRandom();
        while (rr1 == correctFrames[counter])
        {
            rr1 = rr.getRandom();
        }
        halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)rr1;
        halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] - 4);
        Randomizer rr2 = new Randomizer(0, 15, false);
        int rr3 = 0;
        for (int i = 3; i < 5; i++)
        {
            rr3 = rr2.getRandom();
            if (rr3 != (correctFrames[counter] - 4))
            {
                halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)rr3;
            }
            else
            {
                i--;
                continue;
            }
        }
    }

    /// <summary>
    /// Deals a card-plus-number round in which only slot 0 pairs the target frame with the target
    /// number. For target frame 5 and number 3: slot 0 is 5 with 3, slot 1 is 5 with 4, slot 2 is 9
    /// with 3, slot 3 is 6 with 3, and slot 4 is 13 with 5.
    /// </summary>
    void doGameBig()
    {
        for (int i = 0; i < 5; i++)
        {
            numbersDown[i].SetActive(false);
            circlesUpperUp[i].SetActive(false);
        }
        halfCardDown[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctFrames[counter];
        circlesDown[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter];
        halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctFrames[counter];
        // Number offsets stay inside 0 to 9. A number above 8 steps down one, otherwise up one;
        // above 7 it steps down two, otherwise up two. For example, 9 gives 8 and 7.
        if (correctNumbers[counter] > 8)
        {
            circlesDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter] - 1;
        } 
        else
        {
            circlesDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter] + 1;
        }
        if (correctNumbers[counter] > 7)
        {
            circlesDown[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter] - 2;
        } 
        else
        {
            circlesDown[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter] + 2;
        }
        circlesDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter];
        // Frame changes also stay inside 0 to 19, with +4 or -4 moving one block and +8 or -8
        // moving two blocks.
        if (correctFrames[counter] < 16)
        {
            halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctFrames[counter] + 4;
        }
        else
        {
            halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctFrames[counter] - 4;
        }
        circlesDown[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter];
        // Positions 0 to 2 within a block step up one and position 3 steps down one, so slot 3
        // keeps the target's block. For example, 3 becomes 2 and 6 becomes 7.
        if (correctFrames[counter] < 3
            || (correctFrames[counter] < 7 && correctFrames[counter] > 3)
            || (correctFrames[counter] < 11 && correctFrames[counter] > 7)
            || (correctFrames[counter] < 15 && correctFrames[counter] > 11)
            || (correctFrames[counter] < 19 && correctFrames[counter] > 15))
        {
            halfCardDown[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctFrames[counter] + 1;
        }
        else if (correctFrames[counter] == 3 || correctFrames[counter] == 7 || correctFrames[counter] == 7
            || correctFrames[counter] == 11 || correctFrames[counter] == 15 || correctFrames[counter] == 19)
        {
            halfCardDown[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctFrames[counter] - 1;
        }

        if(correctFrames[counter] < 12)
        {
            halfCardDown[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctFrames[counter] + 8;
        }
        else
        {
            halfCardDown[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctFrames[counter] - 8;
        }
    }

    /// <summary>
    /// Flips the outline of the current round's upper card each time InvokeRepeating from doGame
    /// calls it.
    /// </summary>
    void blink()
    {
        if(!halfCardUp[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled)
        {
            halfCardUp[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled = true;
            return;
        }
        halfCardUp[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled = false;
    }

    void checkCard(GameObject target, MouseEventType type)
    {
        // Only presses count, and none while a result is pending or on a card already marked wrong
        // this round.
        if(type == MouseEventType.DOWN && canClick && !clickedAlready.Contains(target))
        {
            int index = Array.IndexOf(halfCardDown, target);
            if (DificultyLevel.SelectedDifficulty == (int)Dif.EASY)
            {
                if (target.GetComponent<ObjectSequence>().CurrentChildIndex == (uint)correctFrames[counter])
                {
                    Debug.Log("ok");
                    canClick = false;
                    // CancelInvoke stops the blink repeat along with any other pending Invoke on
                    // this component. The outline is then turned off so the card is not left lit.
                    CancelInvoke();
                    parrot.Play("good_papagal");
                    sManager.Play(goodFXClip);
                    halfCardUp[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled = false;
                    target.SetActive(false);
                    Instantiate(effect).transform.position = effectPos[counter];
                    Invoke("showUp", 0.5f);
                }
                else
                {
                    clickedAlready.Add(target);
                    parrot.Play("bad_papagal");
                    // When decreaseLifes returns 0, clicks are blocked and badEnd follows after a
                    // delay instead of the bad sound.
                    if (lifeHUD.decreaseLifes() == 0)
                    {
                        canClick = false;
                        Debug.Log("end game bad");
                        Invoke("badEnd", 1.5f);
                    }
                    else
                    {
                        Debug.Log("bad hit");
                        sManager.Play(badFXClip);
                    }
                }
            }
            else
            {
                // Beyond EASY, the clicked card's frame and the circle in the same slot must both
                // match.
                if (target.GetComponent<ObjectSequence>().CurrentChildIndex == (uint)correctFrames[counter] && circlesDown[index].GetComponent<ObjectSequence>().CurrentChildIndex == (uint)correctNumbers[counter])
                {
                    Debug.Log("ok");
                    canClick = false;
                    CancelInvoke();
                    parrot.Play("good_papagal");
                    sManager.Play(goodFXClip);
                    halfCardUp[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled = false;
                    target.SetActive(false);
                    circlesDown[index].SetActive(false);
                    Instantiate(effect).transform.position = effectPos[counter];
                    Invoke("showUp", 0.5f);
                }
                else
                {
                    clickedAlready.Add(target);
                    parrot.Play("bad_papagal");
                    if (lifeHUD.decreaseLifes() == 0)
                    {
                        canClick = false;
                        Debug.Log("end game bad");
                        Invoke("badEnd", 1.0f);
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
    /// Invoked from checkCard after the last life is lost.
    /// </summary>
    void badEnd()
    {
        die(0);
    }

   /// <summary>
   /// Reveals the full card for the solved target. Frames 0-3 give child 0 and 4-7 give child 1, up
   /// to 16-19 giving child 4, so frame 9 shows child 2. On MEDIUM the target number circle is
   /// shown too, and reloadGame runs a second later.
   /// </summary>
   void showUp()
    {
        fullCardUp[counter].SetActive(true);
        if (correctFrames[counter] < 4)
        {
            fullCardUp[counter].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
        }
        else if (correctFrames[counter] < 8 && correctFrames[counter] > 3)
        {
            fullCardUp[counter].GetComponent<ObjectSequence>().CurrentChildIndex = 1;
        }
        else if (correctFrames[counter] < 12 && correctFrames[counter] > 7)
        {
            fullCardUp[counter].GetComponent<ObjectSequence>().CurrentChildIndex = 2;
        }
        else if (correctFrames[counter] < 16 && correctFrames[counter] > 11)
        {
            fullCardUp[counter].GetComponent<ObjectSequence>().CurrentChildIndex = 3;
        }
        else
        {
            fullCardUp[counter].GetComponent<ObjectSequence>().CurrentChildIndex = 4;
        }
        if (DificultyLevel.SelectedDifficulty == (int)Dif.MEDIUM)
        {
            circlesUpperDown[counter].SetActive(true);
            circlesUpperDown[counter].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter];
        }
        Invoke("reloadGame", 1.0f);
    }

    /// <summary>
    /// After the fifth solved round, theEnd calls die(1) a second later. Otherwise counter moves to
    /// the next target, all lower cards (and circles on MEDIUM) are shown again, and doGame deals
    /// anew.
    /// </summary>
    void reloadGame()
    {
        rounds++;
        if (rounds == 5)
        {
            Debug.Log("END GAME GOOD");
            Invoke("theEnd", 1.0f);
        }
        else
        {
            counter++;
            for (int i = 0; i < 5; i++)
            {
                halfCardDown[i].SetActive(true);
            }
            if (DificultyLevel.SelectedDifficulty == (int)Dif.MEDIUM)
            {
                for (int i = 0; i < 5; i++)
                {
                    circlesDown[i].SetActive(true);
                }
            }
            doGame();
        }
    }

    void theEnd()
    {
        die(1);
    }

	// Update is called once per frame
	void Update ()
    {
		
	}
}
