/*
 * Shows one MahjongLogic level at a time, plays the background music, and moves to the next level
 * each time the active one raises LevelDone. After the last level it ends the game with die(1).
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Sound;

public class MahjongManager : MainGameScript
{
    /// <summary>
    /// Index into levels of the active level.
    /// </summary>
    public int currentLevel = 0;

    public MahjongLogic[] levels;

    public LifeHUD lifeHUD;

    public AudioClip bg;

    private SoundManager sManager;
    private SoundClip bgClip;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        RenderLevel();
    }

    /// <summary>
    /// Unsubscribes from every level before subscribing to the current one, so no level holds more
    /// than one handler and hidden levels cannot advance the game.
    /// </summary>
    private void RenderLevel()
    {
        foreach (MahjongLogic logic in levels)
        {
            logic.gameObject.SetActive(false);
            logic.LevelDone -= levelDone;
        }
        levels[currentLevel].gameObject.SetActive(true);
        levels[currentLevel].LevelDone += levelDone;
    }

    /// <summary>
    /// Example with three levels: after the third, currentLevel is 3, which is not less than 3, so
    /// all levels are hidden and the game is won.
    /// </summary>
    private void levelDone()
    {
        Debug.Log("Level going up!");
        currentLevel++;
        if (currentLevel < levels.Length)
        {
            RenderLevel();
        }
        else
        {
            foreach (MahjongLogic logic in levels)
            {
                logic.gameObject.SetActive(false);
                logic.LevelDone -= levelDone;
            }
            Debug.Log("End game good!");
            die(1);
        }
    }
}
