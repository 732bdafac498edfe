/*
 * Tests PictureSorting with four corner albums and four pictures between them. Each album has a
 * four-step cover with a collider and a 16-image sequence whose children are tagged A to D in a
 * cycle. Each picture holds four eight-frame sets tagged A to D in pairs, and each picture has a
 * highlight. Album waits for a highlighted picture, reads the tag of the shown frame in its shown
 * set, and returns the cover of an album whose shown image has the same tag or a different one.
 * The tests check that sixteen right sorts win and that wrong ones cost a life once per picture.
 */
using System;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PictureSortingTest : GameTest
{
    readonly PictureSorting game;

    public PictureSortingTest()
    {
        game = Obj("SCRIPT").AddComponent<PictureSorting>();
        for (int i = 0; i < 4; i++)
        {
            // The corners are (-5, 3), (5, 3), (-5, -3) and (5, -3) for i from 0 to 3.
            Vector3 corner = new Vector3(i % 2 == 0 ? -5 : 5, i < 2 ? 3 : -3, 0);
            game.albumCovers[i] = Sequence("cover" + i, 4, corner).gameObject;
            game.albumCovers[i].AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
            game.albumImages[i] = Sequence("image" + i, 16, corner).gameObject;
            // Image k is tagged "ABCD"[k % 4]; for example, k 5 is tagged B.
            for (int k = 0; k < 16; k++) game.albumImages[i].transform.GetChild(k).gameObject.name = "tag_" + "ABCD"[k % 4];
            // Pictures sit at x -3, -1, 1 and 3.
            Vector3 place = new Vector3(2 * i - 3, 0, 0);
            game.pictures[i] = Obj("picture" + i, place);
            for (int s = 0; s < 4; s++)
            {
                ObjectSequence set = Sequence("set" + s, 8, place, game.pictures[i]);
                // The sets' frames are tagged in pairs: frames 0 and 1 are A, 2 and 3 are B, and
                // frame 7 is D.
                for (int f = 0; f < 8; f++) set.transform.GetChild(f).gameObject.name = "tag_" + "ABCD"[f / 2];
            }
            game.pictures[i].AddComponent<ObjectSequence>();
            game.hightLight[i] = Obj("highlight" + i, place);
        }
        game.stars = Obj("stars", default, Prefabs);
        game.lifeHUD = Lifes(2);
        EngineHost.Frame();
    }

    static GameObject Shown(GameObject o) { return o.GetComponent<ObjectSequence>().CurrentChild; }

    /// <summary>Once a picture is highlighted and the albums are still: an album whose image tag is the picture's, or not.</summary>
    GameObject Album(bool right)
    {
        Assert.True(EngineHost.RunUntil(() => game.hightLight.Any(h => h.activeSelf), 2f));
        // The extra 0.3 seconds lets the albums come to rest before their images are read.
        EngineHost.Run(0.3f);
        // Two levels are read: the picture's shown set, then that set's shown frame, whose name is
        // the tag.
        string tag = Shown(Shown(game.pictures[Array.FindIndex(game.hightLight, h => h.activeSelf)])).name;
        // The loop has no bound; if no album fits, the index runs past the array and the lookup
        // throws.
        for (int i = 0; ; i++)
            if ((Shown(game.albumImages[i]).name == tag) == right) return game.albumCovers[i];
    }

    [Fact]
    public void SixteenPicturesSentToTheirAlbumsWin()
    {
        for (int n = 0; n < 16; n++)
        {
            GameObject album = Album(true);
            Click(album);
            EngineHost.Run(0.3f);
            // Picture n % 4 is the one expected to have moved to the clicked album's x.
            Assert.Equal(album.transform.position.x, game.pictures[n % 4].transform.position.x, 3);
        }
        Assert.Null(Result);
        Assert.True(RunToEnd(0.5f));
        Assert.Equal(1, Result);
    }

    [Fact]
    public void AWrongAlbumCostsALifeOncePerPictureAndTheLastLifeLoses()
    {
        GameObject wrong = Album(false);
        Click(wrong);
        Click(wrong);
        Assert.Equal(1, Lives(game.lifeHUD));
        Click(Album(true));
        // A wrong album clicked after the right one in the same round costs no life.
        Click(wrong);
        Assert.Equal(1, Lives(game.lifeHUD));
        Click(Album(false));
        Assert.Equal(0, Lives(game.lifeHUD));
        Assert.Equal(0, Result);
    }
}
