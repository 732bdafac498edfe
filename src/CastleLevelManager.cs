/*
 * Drives the castle game through its list of level prefabs. It registers the background music and
 * effect sounds, instantiates the current level and listens for its LevelComplete. A completed
 * level plays a particle effect, and when that effect finishes the next level loads, or die(1) is
 * called after the last one. The restart button rebuilds the current level while canClick is true,
 * and CastleLevel takes its sounds and lifeHUD from here.
 */
using UnityEngine;
using UnityEngine.Events;

using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Interface;

public class CastleLevelManager : MainGameScript
{
    public CastleLevel[] levels;
    public int currentLevelIndex = 0;
    public CastleLevel currentLevel;
    public ParticleSystemCleaner goodEffect;
    public AudioClip bg;
    public AudioClip popFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip restartFX;
    public LifeHUD lifeHUD;
    public GameObject restartButton;

    //needed by CastleLevel
    public SoundManager sManager;
    public SoundClip popFXClip;
    public SoundClip goodFXClip;
    public SoundClip badFXClip;
    public SoundClip restartFXClip;

    private SoundClip bgClip;

    public bool canClick = true;

    private void Awake()
    {
        // Clears the sound manager before registering this scene's clips, then loops the
        // background on a quiet layer.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        popFXClip = sManager.addSound(popFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        restartFXClip = sManager.addSound(restartFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        restartButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(doReset);
        Reset();
    }

    private void doReset(GameObject target, MouseEventType type) {
        if (type == MouseEventType.UP && canClick) {
            restartFXClip.Play();
            Reset();
        }
    }

    public void Reset() {
        if (currentLevel != null)
        {
            // The previous level is destroyed first so only one level instance exists; the new one
            // is then wired to levelDone.
            GameObject.DestroyImmediate(currentLevel.gameObject);
        }
        currentLevel = GameObject.Instantiate(levels[currentLevelIndex]);
        currentLevel.LevelComplete += levelDone;
        currentLevel.gameObject.SetActive(true);
    }

    void levelDone() {
        ParticleSystemCleaner effect = GameObject.Instantiate(goodEffect);
        effect.ParticleSystemDone += goodEffectDone;
    }

    void goodEffectDone(ParticleSystemEvent target) {
        currentLevelIndex++;
        if (currentLevelIndex < levels.Length) {
            Reset();
        }
        else {
            Debug.Log("End game good!");
            die(1);
        }
    }
}
