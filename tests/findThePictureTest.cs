/*
 * Plays findThePicture through its buttons. In each round a syllable clip plays, and the player
 * clicks the picture whose shown frame falls in that syllable's group, then presses check. Hear
 * identifies the group from the playing clip, and Pick scans the three pictures against groupStart
 * to choose a right or wrong one. The nano sequence shows the outcome of a check: frame 0 when
 * untouched, 1 after a right check, 2 after a wrong one.
 */
using System;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class findThePictureTest : GameTest
{
    /// <summary>
    /// Group g covers frames groupStart[g] through groupStart[g+1]-1, so group 1 is frames 2 to 7.
    /// The 16 bounds give 15 groups, one per clip, and end at the 39 picture frames.
    /// </summary>
    static readonly int[] groupStart = { 0, 2, 8, 10, 14, 17, 20, 22, 24, 27, 29, 31, 33, 35, 37, 39 };
    readonly findThePicture game;

    public findThePictureTest()
    {
        game = Obj("SCRIPT").AddComponent<findThePicture>();
        for (int i = 0; i < 3; i++)
        {
            Vector3 place = new Vector3(3 * i - 3, 0, 0);
            game.buttons[i] = Button("button" + i, place);
            game.hightlight[i] = Obj("highlight" + i, place);
            game.pictures[i] = Sequence("picture" + i, 39, place).gameObject;
        }
        game.nano = Sequence("nano", 3).gameObject;
        game.checkBtn = Button("check", new Vector3(0, -3, 0));
        game.reloadSound = Button("reload", new Vector3(4, -3, 0));
        game.effect = Obj("effect", default, Prefabs);
        game.silabaSound = Clips(15);
        game.lifeHUD = Lifes(2);
        EngineHost.Frame();
    }

    static uint Shown(GameObject o) { return o.GetComponent<ObjectSequence>().CurrentChildIndex; }
    int Lives() { return game.lifeHUD.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }
    bool Highlighted() { return game.hightlight.Any(h => h.activeSelf); }

    /// <summary>Waits for a syllable and until it has played; gives its group.</summary>
    int Hear()
    {
        AudioSource voice = null;
        // Waits up to 2 seconds for any SoundManager source that is playing one of the syllable
        // clips.
        EngineHost.RunUntil(() => (voice = GameObject.Find("SoundManager").GetComponents<AudioSource>()
            .FirstOrDefault(s => s.isPlaying && game.silabaSound.Contains(s.clip))) != null, 2f);
        // Waits until the syllable has finished, plus one frame, because picks made before then
        // are ignored.
        EngineHost.RunUntil(() => !voice.isPlaying, 1f);
        EngineHost.Frame();
        // The group is the clip's index among silabaSound.
        return Array.IndexOf(game.silabaSound, voice.clip);
    }

    /// <summary>The button on an unlit picture of the group, or on one outside it.</summary>
    GameObject Pick(int group, bool right)
    {
        for (int i = 0; ; i++)
        {
            int frame = (int)Shown(game.pictures[i]);
            // For group 1, a picture showing frame 5 is in range, so it counts as right. Pictures
            // that are already lit are skipped.
            if ((frame >= groupStart[group] && frame < groupStart[group + 1]) == right && !game.hightlight[i].activeSelf) return game.buttons[i];
        }
    }

    [Fact]
    public void SevenRightPicturesWin()
    {
        for (int r = 0; r < 7; r++)
        {
            Click(Pick(Hear(), true));
            Click(game.checkBtn);
            // Each right check sets nano to frame 1.
            Assert.Equal(1u, Shown(game.nano));
        }
        Assert.True(RunToEnd(1.6f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void PicksBeforeTheSyllableOrAfterARightCheckAndChecksWithoutAPickChangeNothing()
    {
        // A pick made before any syllable plays lights nothing.
        Click(game.buttons[0]);
        Assert.False(Highlighted());
        int group = Hear();
        GameObject right = Pick(group, true);
        Click(right);
        // A second click on the same picture unlights it.
        Click(right);
        Assert.False(Highlighted());
        // Checking with nothing picked leaves nano at frame 0.
        Click(game.checkBtn);
        Assert.Equal(0u, Shown(game.nano));
        Click(right);
        Click(game.checkBtn);
        Click(game.checkBtn);
        // After a right check, further checks and a wrong pick change nothing: lives stay at 2 and
        // nano stays at 1.
        Click(Pick(group, false));
        Click(game.checkBtn);
        Assert.Equal(2, Lives());
        Assert.Equal(1u, Shown(game.nano));
    }

    [Fact]
    public void AWrongPictureCostsALifeTheSyllableReplaysAndTheLastLifeLoses()
    {
        int group = Hear();
        Click(Pick(group, false));
        Click(game.checkBtn);
        // A wrong check sets nano to frame 2 and costs one of the two lives.
        Assert.Equal(2u, Shown(game.nano));
        Assert.Equal(1, Lives());
        Click(game.reloadSound);
        // Reload replays a syllable from the same group.
        Assert.Equal(group, Hear());
        Click(Pick(group, false));
        // A wrong check on the last life ends with result 0.
        Click(game.checkBtn);
        Assert.Equal(0, Result);
    }
}
