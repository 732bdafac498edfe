/*
 * Runs the garbage lifting game: it plays the sounds, builds each level from a prefab and tracks
 * the balloons attached to garbage. Collisions reported through hitSomething count pieces that
 * reached their target. When a level's quota is met, the remaining balloons are destroyed and the
 * next level follows a second later, until four rounds end the game with die(1). The reset button
 * rebuilds the current level and leaves the round count unchanged.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainGarbagLifter : MainGameScript
{
    public GameObject[] levels;
    public int currentLevelIndex;
    public GameObject currentLevel;
    public int countTheBaloons;
    public GameObject resetBtn;
    public Randomizer garbFrRand = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 7);
    public List<GameObject> curBaloons = new List<GameObject>();
    /// <summary>
    /// Pieces to collect per level, indexed by currentLevelIndex; for example, level 0 is done
    /// after 2 hits.
    /// </summary>
    private int[] piecesPerLevel = new int[] { 2, 2, 3, 3 };
	private int counter;
    private int rounds;
	//for sfx
    public AudioClip bg;
    public AudioClip baloonFX;
    public AudioClip popFX;
    public SoundManager sManager;
    public SoundClip baloonFXClip;
    public SoundClip popFXClip;
    private SoundClip bgClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bg, "BACKGROUND");
        baloonFXClip = sManager.addSound(baloonFX, "SFX");
        popFXClip = sManager.addSound(popFX, "SFX");

        // The background layer volume becomes 0.15 times 0.84, that is 0.126.
        sManager.getLayerByName("BACKGROUND").Volume = 0.15f * 0.84f;
        sManager.Play(bgClip).loop = true;

        this.resetBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += resetGame;
        this.activateLevel();
    }

    void resetGame(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            for (int i = 0; i < this.curBaloons.Count; i++)
            {
                Destroy(this.curBaloons[i]);
                this.countTheBaloons = 0;
            }
            Debug.Log(this.counter);
            this.counter = 0;
			this.activateLevel();
        }
    }

    void activateLevel()
    {
        if (this.currentLevel != null)
        {
            this.currentLevel.SetActive(false);
            Destroy(this.currentLevel);
        }

        if (this.currentLevelIndex >= this.levels.Length)
        {
            Debug.Log("End game good!");
            return;
        }

        // A fresh copy is made so that a reset can rebuild the level from its unchanged source.
        // The source is then switched off so only the copy is active.
        this.currentLevel = Instantiate(this.levels[this.currentLevelIndex]);
        this.currentLevel.SetActive(true);
        this.levels[this.currentLevelIndex].SetActive(false);
    }

    private void levelDone()
    {
        currentLevelIndex++;
        this.countTheBaloons = 0;
        activateLevel();
    }


    /// <summary>
    /// Only objects whose name contains obiect count, and the piece itself is the parent of the
    /// colliding object.
    /// </summary>
    public void hitSomething(GameObject other)
    {
        if (other.name.Contains("obiect"))
        {
			this.counter++;
            int baloonsDestroyed = 0;
            List<GameObject> baloonsToDestroy = new List<GameObject>();
            for (int i = 0; i < this.curBaloons.Count; i++)
            {
                // Destroyed balloons compare equal to null in Unity, so entries left in the list
                // are skipped.
                if (this.curBaloons[i] != null)
                {
                    if (other.transform.parent.gameObject != null)
                    {
                        // A balloon belongs to this piece when its hinge is connected to the
                        // parent's Rigidbody2D.
                        if (this.curBaloons[i].GetComponent<HingeJoint2D>().connectedBody == other.transform.parent.gameObject.GetComponent<Rigidbody2D>())
                        {
                            baloonsToDestroy.Add(this.curBaloons[i]);
                        }
                    }
                }
            }
            foreach (var baloon in baloonsToDestroy)
            {
                this.curBaloons.Remove(baloon);
                Destroy(baloon);
                baloonsDestroyed++;
                
            }
            Destroy(other.transform.parent.gameObject);
            this.countTheBaloons -= baloonsDestroyed;
            if (this.piecesPerLevel[this.currentLevelIndex] == this.counter)
            {
                for (int i = 0; i < this.curBaloons.Count; i++)
                {
                    Destroy(this.curBaloons[i]);
                }
                this.rounds++;
                // Rounds reach 4 after the fourth completed level, matching the four entries of
                // piecesPerLevel.
                if (this.rounds < 4)
                {
                    Invoke("levelDone", 1);
                    this.counter = 0;
                }
                else
                {
                    Debug.Log("end game good");
                    die(1);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
