/*
 * Runs a seven-round picture quiz. Each round draws a group from 15, plays that group's syllable
 * sound, and shows three pictures: one whose frame lies in the group's block of frames and two
 * drawn from outside it. Clicking a picture plays the word for its frame and highlights it.
 * Pressing check compares the highlighted picture's frame with the correct frame: a right answer
 * starts the next round after 1.5 seconds, and a wrong one costs a life. Input is locked at the
 * start of each round until the syllable sound finishes.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Interface;
using System;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils;

public class findThePicture : MainGameScript
{
    /// <summary>
    /// The code reads buttons, hightlight and pictures by one shared index, so button i is treated
    /// as choosing pictures[i] and lighting hightlight[i].
    /// </summary>
    public GameObject[] buttons = new GameObject[3];
    public GameObject[] hightlight = new GameObject[3];
    public GameObject[] pictures = new GameObject[3];
    /// <summary>
    /// The current group, which indexes allSilaba.
    /// </summary>
    private int grNr;
    public GameObject nano, checkBtn, reloadSound, effect;
    private bool canClick, canClickOnCheck;
    /// <summary>
    /// corFr is the correct picture frame for this round; rounds counts correct answers, and 7 of
    /// them win.
    /// </summary>
    private int corFr, rounds;
    public LifeHUD lifeHUD;
    private Randomizer grRand = new Randomizer(0, 14, false);
    private SoundManager sManager;
    /// <summary>
    /// One syllable clip for each group, and one word clip for each picture frame from 0 to 38.
    /// </summary>
    public AudioClip[] silabaSound = new AudioClip[15];
    public AudioClip[] cuvantSound = new AudioClip[39];
    private SoundClip goodFXClip, badFXClip, bgClip;
    public AudioClip bg, goodFX, badFX;
    private SoundClip[] allSilaba = new SoundClip[15];
    private SoundClip[] allCuvant = new SoundClip[39];
    /// <summary>
    /// curSound0 holds the replayed syllable and curSound1 the word for the selected picture; each
    /// is stopped before it is replaced.
    /// </summary>
    private AudibleSound curSound0, curSound1;
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 7 * 0.018f;
        sManager.Play(bgClip).loop = true;
        // Registered on the VOICE layer; each index matches the source arrays, so group and frame
        // numbers can index them directly.
        for (int i = 0; i < silabaSound.Length; ++i)
        {
            allSilaba[i] = sManager.addSound(silabaSound[i], "VOICE");
        }
        for (int i = 0; i < cuvantSound.Length; ++i)
        {
            allCuvant[i] = sManager.addSound(cuvantSound[i], "VOICE");
        }
        for (int i = 0; i < 3; ++i)
        {
            buttons[i].AddComponent<MouseEventSystem>().MouseEvent += enableOrDisableHightlight;
        }
        reloadSound.AddComponent<MouseEventSystem>().MouseEvent += replaySound;
        checkBtn.AddComponent<MouseEventSystem>().MouseEvent += check;
        // Starts the first round; canClick is still false until its sound finishes.
        doGame();
    }
    /// <summary>
    /// Replays the current group's syllable and stops any earlier replay first, so the syllables do
    /// not overlap.
    /// </summary>
    private void replaySound(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.DOWN && canClick)
        {
            if (curSound0 != null)
                curSound0.Stop();
            curSound0 = sManager.Play(allSilaba[grNr]);
        }
    }
    private void doGame ()
    {
        for (int i = 0; i < 3; ++i)
        {
            hightlight[i].SetActive(false);
            // Everything is shrunk to zero before the shuffle and frame changes, then scaled back
            // to 1 over 0.5 seconds further down.
            pictures[i].transform.DOScale(new Vector3(0, 0, 0), 0.01f);
            buttons[i].transform.DOScale(new Vector3(0, 0, 0), 0.01f);
        }
        // The character returns to frame 0; check later sets frame 1 for a right answer and frame
        // 2 for a wrong one.
        nano.GetComponent<ObjectSequence>().CurrentChildIndex = 0;
        ArrayUtils.randomize<GameObject>(ref pictures);
        ArrayUtils.randomizeSameOrder<GameObject>(ref buttons);
        ArrayUtils.randomizeSameOrder<GameObject>(ref hightlight);
        Randomizer belowOrAboveRand = new Randomizer(0, 1, false);
        grNr = grRand.getRandom();
        Randomizer correctRand, distractorRand;
        Debug.Log(grNr);
        // Each group owns a contiguous block of picture frames, for example group 2 owns 8 and 9.
        // correctRand draws the correct picture from that block and distractorRand draws
        // distractors from outside it, either below or above the block.
        if (grNr == 0)
        {
            // Group 0 owns the first block, frames 0 and 1, so every distractor comes from above
            // it, frames 2 to 38.
            correctRand = new Randomizer(0, 1, false);
            distractorRand = new Randomizer(2, 38, false);
        }
        else if (grNr == 1)
        {
            correctRand = new Randomizer(2, 7, false);
            // belowOrAboveRand decides whether both distractors come from frames below the group's
            // block or both from frames above it.
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 1, false);
            }
            else
            {
                distractorRand = new Randomizer(8, 38, false);
            }
        }
        else if (grNr == 2)
        {
            correctRand = new Randomizer(8, 9, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 7, false);
            }
            else
            {
                distractorRand = new Randomizer(10, 38, false);
            }
        }
        else if (grNr == 3)
        {
            correctRand = new Randomizer(10, 13, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 9, false);
            }
            else
            {
                distractorRand = new Randomizer(14, 38, false);
            }
        }
        else if (grNr == 4)
        {
            correctRand = new Randomizer(14, 16, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 13, false);
            }
            else
            {
                distractorRand = new Randomizer(17, 38, false);
            }
        }
        else if (grNr == 5)
        {
            correctRand = new Randomizer(17, 19, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 16, false);
            }
            else
            {
                distractorRand = new Randomizer(20, 38, false);
            }
        }
        else if (grNr == 6)
        {
            correctRand = new Randomizer(20, 21, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 19, false);
            }
            else
            {
                distractorRand = new Randomizer(22, 38, false);
            }
        }
        else if (grNr == 7)
        {
            correctRand = new Randomizer(22, 23, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 21, false);
            }
            else
            {
                distractorRand = new Randomizer(24, 38, false);
            }
        }
        else if (grNr == 8)
        {
            correctRand = new Randomizer(24, 26, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 23, false);
            }
            else
            {
                distractorRand = new Randomizer(27, 38, false);
            }
        }
        else if (grNr == 9)
        {
            correctRand = new Randomizer(27, 28, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 26, false);
            }
            else
            {
                distractorRand = new Randomizer(29, 38, false);
            }
        }
        else if (grNr == 10)
        {
            correctRand = new Randomizer(29, 30, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 28, false);
            }
            else
            {
                distractorRand = new Randomizer(31, 38, false);
            }
        }
        else if (grNr == 11)
        {
            correctRand = new Randomizer(31, 32, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 30, false);
            }
            else
            {
                distractorRand = new Randomizer(33, 38, false);
            }
        }
        else if (grNr == 12)
        {
            correctRand = new Randomizer(33, 34, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 32, false);
            }
            else
            {
                distractorRand = new Randomizer(35, 38, false);
            }
        }
        else if (grNr == 13)
        {
            correctRand = new Randomizer(35, 36, false);
            if (belowOrAboveRand.getRandom() == 0)
            {
                distractorRand = new Randomizer(0, 34, false);
            }
            else
            {
                distractorRand = new Randomizer(37, 38, false);
            }
        }
        else
        {
            // The last group owns frames 37 and 38, so every distractor comes from below, frames 0
            // to 36.
            correctRand = new Randomizer(37, 38, false);
            distractorRand = new Randomizer(0, 36, false);
        }
        corFr = correctRand.getRandom();
        // The correct frame always goes to pictures[0], after the shuffle has decided which
        // picture object sits at index 0.
        pictures[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)corFr;
        for (int i = 1; i < 3; ++i)
        {
            // Each distractor is a separate draw from the same range.
            pictures[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)distractorRand.getRandom();
        }
        for (int i = 0; i < 3; ++i)
        {
            hightlight[i].SetActive(false);
            pictures[i].transform.DOScale(new Vector3(1, 1, 0), .5f);
            buttons[i].transform.DOScale(new Vector3(1, 1, 0), .5f);
        }
        // playSound keeps input locked until the syllable ends.
        playSound();
    }
    private void playSound()
    {
        // The round's syllable is played, and click runs once the clip's length has passed, which
        // sets canClick.
        Invoke("click", sManager.Play(allSilaba[grNr]).Sound.Length);
    }
    private void click()
    {
        canClick = true;
    }
    private void check(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.DOWN && canClickOnCheck)
        {
            int index = 0;
            // Finds the last active highlight; enableOrDisableHightlight leaves at most one
            // active, and index stays 0 if none is active.
            for (int i = 0; i < hightlight.Length; ++i)
            {
                if (hightlight[i].activeSelf)
                {
                    index = i;
                }
            }
            // Check is locked again, so after a wrong answer the player must select a picture
            // before checking once more.
            canClickOnCheck = false;
            // The chosen picture's frame is compared with corFr, the frame placed on pictures[0]
            // for this round.
            if ((int)pictures[index].GetComponent<ObjectSequence>().CurrentChildIndex == corFr)
            {
                Debug.Log("ok");
                // Selection is locked for the 1.5 seconds before reloadGame, while the effect
                // plays under the chosen button.
                canClick = false;
                sManager.Play(goodFXClip);
                Instantiate(effect).transform.position = new Vector3(buttons[index].transform.position.x, buttons[index].transform.position.y-0.5f, 0);
                nano.GetComponent<ObjectSequence>().CurrentChildIndex = 1;
                Invoke("reloadGame", 1.5f);
            }
            else
            {
                Debug.Log("not ok");
                nano.GetComponent<ObjectSequence>().CurrentChildIndex = 2;
                // On a wrong answer canClick stays true, so the player can pick again. Reaching 0
                // lives ends the game with die(0).
                if (lifeHUD.decreaseLifes() == 0)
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
    private void reloadGame()
    {
        rounds++;
        // The seventh correct answer ends the game with die(1); otherwise the next round is built.
        if (rounds == 7)
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else
        {
            corFr = 0;
            grNr = 0;
            doGame();
        }
    }
    private void enableOrDisableHightlight(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            // The index of the clicked button selects both its highlight and its picture.
            int index = Array.IndexOf(buttons, target);
            // Clicking the picture that is already highlighted clears the highlight and locks
            // check.
            if (hightlight[index].activeSelf)
            {
                hightlight[index].SetActive(false);
                canClickOnCheck = false;
            }
            else
            {
                for (int i = 0; i < 3; ++i)
                {
                    hightlight[i].SetActive(false);
                }
                if (curSound1 != null)
                    curSound1.Stop();
                // The picture's frame indexes the word clips; for example, a picture showing frame
                // 12 plays allCuvant[12].
                curSound1 = sManager.Play(allCuvant[(int)pictures[index].GetComponent<ObjectSequence>().CurrentChildIndex]);
                hightlight[index].SetActive(true);
                canClickOnCheck = true;
            }
        }
    }
    void Update()
    {

    }
}
