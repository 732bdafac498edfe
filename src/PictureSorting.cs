/*
 * Runs a picture sorting game with four pictures and four albums, where each picture must go into
 * the album whose image shares its letter tag. Start records initial positions and hooks the album
 * covers, doGame sets up a round, pictureSelector highlights the picture to place, and checkAlbum
 * judges clicks on covers. Four correct placements end a round: scaleDown moves the albums away
 * and then starts doGame again. Four rounds end the game with die(1), and running out of lives
 * ends it with die(0).
 */
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using DG.Tweening;
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Common;
using System.Collections.Generic;
using System;

public class PictureSorting : MainGameScript
{
    public GameObject[] albumCovers = new GameObject[4];
    public GameObject[] albumImages = new GameObject[4];
    public GameObject[] pictures = new GameObject[4];
    public GameObject[] hightLight = new GameObject[4];
    public GameObject stars;
    private bool canClick = true;
    /// <summary>
    /// Picks which block of four album images a round uses.
    /// </summary>
    private Randomizer softRand = new Randomizer(0, 3);
    private int softNr;
    /// <summary>
    /// Picture i shows frame frames0[i] or frames1[i], that is 2i or 2i+1.
    /// </summary>
    private int[] frames0 = new int[] { 0, 2, 4, 6 };
    private int[] frames1 = new int[] { 1, 3, 5, 7 };
    /// <summary>
    /// Index of the picture currently to be placed, from 0 to 3.
    /// </summary>
    private int counter;
    private int roundCount;
    private Vector3[] initPos = new Vector3[4];
    private Vector3[] initPosAlbum = new Vector3[4];
    private Vector3[] initPosImage = new Vector3[4];
    public LifeHUD lifeHUD;

    //for sfx
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;
    /// <summary>
    /// Covers already judged wrong for the current picture; pictureSelector clears it.
    /// </summary>
    private List<GameObject> clickedAlready = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.15f * 0.84f;
        sManager.Play(bgClip).loop = true;

        // Assumes all four arrays hold four entries. The positions saved here are where doGame
        // brings everything back each round.
        for (int i = 0; i < 4; i++)
        {
            hightLight[i].SetActive(false);
            albumCovers[i].AddComponent<MouseEventSystem>().MouseEvent += checkAlbum;
            initPos[i] = pictures[i].transform.position;
            initPosAlbum[i] = albumCovers[i].transform.position;
            initPosImage[i] = albumImages[i].transform.position;
        }
        doGame();
    }

    void doGame()
    {
        Randomizer r = new Randomizer(0, 3);
        for (int i = 0; i < 4; i++)
        {
            pictures[i].transform.position = initPos[i];
            // Scale-in is staggered by 0.2 seconds per picture, so picture 3 starts after 0.6
            // seconds.
            pictures[i].transform.DOScale(new Vector3(1, 1, 0), 0.2f).SetDelay(0.2f * i).SetEase(Ease.Linear);
            albumCovers[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)r.getRandom();
            // Covers and images return from where scaleDown moved them.
            albumCovers[i].transform.DOMove(initPosAlbum[i], 0.3f).SetEase(Ease.Linear);
            albumImages[i].transform.DOMove(initPosImage[i], 0.3f).SetEase(Ease.Linear);
        }
        // softNr selects both the picture child and a block of four image indices starting at
        // softNr times 4; for example, 2 gives images 8 to 11.
        softNr = softRand.getRandom();
        if (softNr == 0)
        {
            Randomizer rand = new Randomizer(0, 3);
            for (int i = 0; i < 4; i++)
            {
                albumImages[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)rand.getRandom();
                pictures[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)softNr;
            }
        }
        else if (softNr == 1)
        {
            Randomizer rand = new Randomizer(4, 7);
            for (int i = 0; i < 4; i++)
            {
                albumImages[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)rand.getRandom();
                pictures[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)softNr;
            }
        }
        else if (softNr == 2)
        {
            Randomizer rand = new Randomizer(8, 11);
            for (int i = 0; i < 4; i++)
            {
                albumImages[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)rand.getRandom();
                pictures[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)softNr;
            }
        }
        else
        {
            Randomizer rand = new Randomizer(12, 15);
            for (int i = 0; i < 4; i++)
            {
                albumImages[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)rand.getRandom();
                pictures[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)softNr;
            }
        }
        // Each picture's inner sequence picks one of two frames for its slot, and checkAlbum reads
        // that frame's name for its letter tag.
        for (int i = 0; i < 4; i++)
        {
            Randomizer rand = new Randomizer(0, 1);
            if (rand.getRandom() == 0)
            {
                pictures[i].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frames0[i];
            }
            else
            {
                pictures[i].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frames1[i];
            }
        }

        pictureSelector();
    }

    void pictureSelector()
    {
        for (int i = 0; i < 4; i++)
        {
            hightLight[i].SetActive(false);
        }
        // Only the picture at counter is highlighted, and the wrong-click list starts empty for
        // it.
        hightLight[counter].SetActive(true);
        canClick = true;
        clickedAlready = new List<GameObject>();
    }

    void checkAlbum(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick && !clickedAlready.Contains(target))
        {
            // The handler is registered on each cover, so the target's index in albumCovers
            // selects the matching album image.
            int album = Array.IndexOf(albumCovers, target);
            // A match needs the album image and the current picture's chosen frame to both contain
            // the same tag among _A to _D.
            if ((albumImages[album].GetComponent<ObjectSequence>().CurrentChild.name.Contains("_A") && pictures[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name.Contains("_A")) ||
                (albumImages[album].GetComponent<ObjectSequence>().CurrentChild.name.Contains("_B") && pictures[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name.Contains("_B")) ||
                (albumImages[album].GetComponent<ObjectSequence>().CurrentChild.name.Contains("_C") && pictures[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name.Contains("_C")) ||
                (albumImages[album].GetComponent<ObjectSequence>().CurrentChild.name.Contains("_D") && pictures[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name.Contains("_D")))
            {

                Debug.Log("ok");
                sManager.Play(goodFXClip);
                Instantiate(stars).transform.position = new Vector3(albumImages[album].transform.position.x, albumImages[album].transform.position.y - 1, 0);
                // Clicks stay locked until the next pictureSelector call.
                canClick = false;
                pictures[counter].transform.DOMove(new Vector3(albumImages[album].transform.position.x, albumImages[album].transform.position.y, 0), 0.2f).SetEase(Ease.Linear);
                hightLight[counter].SetActive(false);
                counter++;
                if (counter < 4)
                {
                    Invoke("pictureSelector", 0.5f);
                }
                else
                {
                    // After the fourth picture, counter wraps to 0 and the round count decides
                    // between another round and the end.
                    counter = 0;
                    roundCount++;
                    if (roundCount < 4)
                    {
                        Invoke("scaleDown", 0.5f);
                    }
                    else
                    {
                        Invoke("endGame", 0.5f);
                    }
                }
            }
            else
            {
                // The wrong cover is recorded so further clicks on it cost no more lives for this
                // picture.
                clickedAlready.Add(target);
                // A return of 0 from decreaseLifes ends the game with die(0); any other value only
                // plays the bad sound.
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

    /// <summary>
    /// Shrinks the pictures almost at once and moves each album 6 units diagonally outward: 0
    /// up-left, 1 up-right, 2 down-left and 3 down-right. doGame then runs a second later and
    /// brings them back.
    /// </summary>
    void scaleDown()
    {
        for (int i = 0; i < 4; i++)
        {
            pictures[i].transform.DOScale(new Vector3(0, 0, 0), 0.01f);
        }
        albumCovers[0].transform.DOMove(new Vector3(albumCovers[0].transform.position.x - 6f, albumCovers[0].transform.position.y + 6, 0), 0.3f).SetEase(Ease.Linear);
        albumImages[0].transform.DOMove(new Vector3(albumImages[0].transform.position.x - 6f, albumImages[0].transform.position.y + 6, 0), 0.3f).SetEase(Ease.Linear);
        albumCovers[1].transform.DOMove(new Vector3(albumCovers[1].transform.position.x + 6f, albumCovers[1].transform.position.y + 6, 0), 0.3f).SetEase(Ease.Linear);
        albumImages[1].transform.DOMove(new Vector3(albumImages[1].transform.position.x + 6f, albumImages[1].transform.position.y + 6, 0), 0.3f).SetEase(Ease.Linear);
        albumCovers[2].transform.DOMove(new Vector3(albumCovers[2].transform.position.x - 6f, albumCovers[2].transform.position.y - 6, 0), 0.3f).SetEase(Ease.Linear);
        albumImages[2].transform.DOMove(new Vector3(albumImages[2].transform.position.x - 6f, albumImages[2].transform.position.y - 6, 0), 0.3f).SetEase(Ease.Linear);
        albumCovers[3].transform.DOMove(new Vector3(albumCovers[3].transform.position.x + 6f, albumCovers[3].transform.position.y - 6, 0), 0.3f).SetEase(Ease.Linear);
        albumImages[3].transform.DOMove(new Vector3(albumImages[3].transform.position.x + 6f, albumImages[3].transform.position.y - 6, 0), 0.3f).SetEase(Ease.Linear);
        Invoke("doGame", 1f);
    }

    /// <summary>
    /// Called through Invoke 0.5 seconds after the last correct placement of the fourth round.
    /// </summary>
    private void endGame()
    {
        Debug.Log("END GAME GOOD");
        die(1);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
