/*
 * Runs one mahjong-style level in which matching pieces come in pairs. Update gives each pair a
 * random matched pair of symbol frames and adds click handlers to pieces once isCovered returns
 * false. pieceClicked tracks up to two selections and plays the voice clip whose index equals the
 * symbol frame. processSelection checks the two picks against the known pairs. When the last pair
 * is solved it raises LevelDone for MahjongManager.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A pair of pieces whose equality ignores order, so a selection in either order matches a recorded
/// pair.
/// </summary>
public class MahjongPair
{
    public MahjongPiece piece1;
    public MahjongPiece piece2;

    public MahjongPair(MahjongPiece piece1, MahjongPiece piece2)
    {
        this.piece1 = piece1;
        this.piece2 = piece2;
    }

    public override bool Equals(object obj)
    {
        return obj is MahjongPair pair && piece1 == pair.piece1 && piece2 == pair.piece2 ||
            obj is MahjongPair pair2 && piece1 == pair2.piece2 && piece2 == pair2.piece1;
    }

    /// <summary>
    /// XOR is symmetric, so two pairs that are equal in swapped order also get the same hash.
    /// </summary>
    public override int GetHashCode()
    {
        return piece1.GetHashCode() ^ piece2.GetHashCode();
    }
}

public class MahjongLogic : MainGameScript
{
    public GameObject smileyObjectPrefab;

    /// <summary>
    /// Voice clips indexed by symbol frame: pair k uses frames 2k and 2k+1, and each frame plays
    /// its own clip.
    /// </summary>
    public AudioClip[] hangok = new AudioClip[26];

    bool canClick = true;

    /// <summary>
    /// Picks pair numbers; Update maps a value n to frames 2(n-1) and 2(n-1)+1.
    /// </summary>
    private Randomizer pairRandom = new Randomizer(1, 13);

    public MahjongPiece[] allPieces;
    private List<MahjongPair> allPairs = new List<MahjongPair>();

    /// <summary>
    /// Current selections; selected2 is only set while selected1 holds a piece.
    /// </summary>
    private MahjongPiece selected1;
    private MahjongPiece selected2;

    private int solvedPairs;
    private bool done;

    public event UnityAction LevelDone;

    public AudioClip goodFX;
    public AudioClip badFX;
    public GameObject reloadSoundBtn;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip[] minden = new SoundClip[26];

    /// <summary>
    /// The clip playing now and its index, kept so a new clip stops the old one and the reload
    /// button can replay it.
    /// </summary>
    private AudibleSound curSound;
    private int curNr;

    /// <summary>
    /// Reload works only after a selection and is turned off after each pair is judged.
    /// </summary>
    private bool canClickOnReload;

    private bool allProccessed;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        for (int i = 0; i < hangok.Length; i++)
        {
            minden[i] = sManager.addSound(hangok[i], "VOICE");
        }

        // The reload button replays the last selected symbol's clip.
        reloadSoundBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += reloadSound;

        allPieces = gameObject.GetComponentsInChildren<MahjongPiece>();
    }

    private void reloadSound(GameObject targetGameObject, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            if (canClickOnReload)
            {
                if (curSound != null)
                {
                    curSound.Stop();
                }
                curSound = sManager.Play(minden[curNr]);
            }
        }
    }


    /// <summary>
    /// Scans every frame until allProccessed is set. Pairing runs once per pair, since both pieces
    /// are flagged together, and a handler is added once a piece is no longer covered.
    /// </summary>
    void Update()
    {
        if (!allProccessed)
        {
            bool allDone = true;

            foreach (MahjongPiece piece in allPieces)
            {
                if (piece.pairProcessed == false)
                {
                    allPairs.Add(new MahjongPair(piece, piece.pair));
                    piece.pairProcessed = true;
                    piece.pair.pairProcessed = true;

                    // Example: getRandom returns 5, so nr = 8, and the two pieces get frames 8 and
                    // 9 in random order.
                    int nr = pairRandom.getRandom() - 1;
                    nr *= 2;

                    if (Random.value <= 0.5)
                    {
                        piece.character.CurrentChildIndex = (uint)nr;
                        piece.pair.character.CurrentChildIndex = (uint)(nr + 1);
                    }
                    else
                    {
                        piece.character.CurrentChildIndex = (uint)(nr + 1);
                        piece.pair.character.CurrentChildIndex = (uint)(nr);
                    }
                }

                // allDone is cleared by any piece that does not take this branch in this same
                // pass.
                if (piece.eventProcessed == false && !piece.isCovered())
                {
                    piece.myCollider.enabled = true;
                    piece.gameObject.AddComponent<MouseEventSystem>().MouseEvent += pieceClicked;
                    piece.eventProcessed = true;
                }
                else
                {
                    allDone = false;
                }
            }


            if (allDone)
            {
                allProccessed = true;
            }
        }
    }

    /// <summary>
    /// A first click selects a piece and plays its clip; clicking it again deselects it. A click on
    /// another piece becomes the second pick and is judged at once. Clicks while a second pick is
    /// held are ignored.
    /// </summary>
    private void pieceClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            if (!canClick)
            {
                return;
            }
           

            MahjongPiece thisPiece = target.GetComponent<MahjongPiece>();

            if (selected1 == null)
            {
                thisPiece.effect.enabled = true;
                selected1 = thisPiece;

                Debug.Log("Add sound here(selected.character.CurrentChildIndex)!");

                if (curSound != null)
                {
                    curSound.Stop();
                }

                // The clip index is the frame of the piece's child sequence, the same value Update
                // assigned.
                curNr = (int)target.GetComponentInChildren<ObjectSequence>().CurrentChildIndex;

                curSound = sManager.Play(minden[curNr]);
                canClickOnReload = true;

            }
            else
            {
                if (thisPiece != selected1)
                {

                    if (selected2 == null)
                    {


                        if (curSound != null)
                        {
                            curSound.Stop();
                        }

                        curNr = (int)target.GetComponentInChildren<ObjectSequence>().CurrentChildIndex;

                        curSound = sManager.Play(minden[curNr]);
                        canClickOnReload = true;

                        thisPiece.effect.enabled = true;
                        selected2 = thisPiece;
                        processSelection();
                    }


                }
                else
                {
                    thisPiece.effect.enabled = false;
                    selected1 = null;
                }
            }
        }
    }


    /// <summary>
    /// Selections and highlights are cleared before judging, so the next click starts a new pair.
    /// On a match, clicks stay off until the second smiley's particle effect finishes and
    /// goodEffectDone runs.
    /// </summary>
    private void processSelection()
    {
        MahjongPair chosenPair = new MahjongPair(selected1, selected2);

        bool isExist = false;

        foreach (MahjongPair pair in allPairs)
        {
            if (pair.Equals(chosenPair))
            {
                isExist = true;
                break;
            }
        }

        selected1 = null;
        selected2 = null;
        canClick = true;
        chosenPair.piece1.effect.enabled = false;
        chosenPair.piece2.effect.enabled = false;

        if (isExist)
        {
            chosenPair.piece1.gameObject.SetActive(false);
            chosenPair.piece2.gameObject.SetActive(false);

            // Only the second smiley is watched; one completion signal per pair is enough.
            Instantiate(smileyObjectPrefab, chosenPair.piece1.transform.position, new Quaternion());


            var smiley2 = Instantiate(smileyObjectPrefab, chosenPair.piece2.transform.position, new Quaternion());
            smiley2.GetComponent<ParticleSystemCleaner>().ParticleSystemDone += goodEffectDone;

            solvedPairs++;
            Debug.Log("Good pair");
            canClickOnReload = false;

            sManager.Play(goodFXClip);

            canClick = false;
        }
        else
        {
            Debug.Log("Bad pair");
     
            canClickOnReload = false;

            // Lives belong to the manager on the object named "SCRIPT", so they carry across
            // levels.
            int lifes = GameObject.Find("SCRIPT").GetComponent<MahjongManager>().lifeHUD.decreaseLifes();

            if (lifes == 0)
            {
                Debug.Log("end game bad");

                sManager.Play(badFXClip);

                canClick = false;
                die(0);
            }
            else
            {
                Debug.Log("bad hit");

                sManager.Play(badFXClip);

            }
        }
    }

    /// <summary>
    /// Re-enables clicks after the match effect. The done flag makes LevelDone fire at most once
    /// even if this runs again.
    /// </summary>
    private void goodEffectDone(ParticleSystemEvent target)
    {
        canClick = true;
        if (solvedPairs == allPairs.Count && !done)
        {
            done = true;
            Debug.Log("Level Done!");
            if (LevelDone != null)
            {
                LevelDone();
            }
        }
    }
}
