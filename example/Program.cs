// The example: does the engine's part for one game, PawsGame. It builds the game's scene in code,
// runs frames, clicks the paws through the pointer and prints how the game ended.
using System;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Parents first with worldPositionStays false, then sets transform.position, so the given
    /// position is a world position whatever the parent is.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// The 1 by 1 BoxCollider2D is what MouseEventProccessor's findHit tests with OverlapPoint, so
    /// only objects made here can be clicked.
    /// </summary>
    static GameObject Clickable(string name, Vector3 position, Transform parent)
    {
        GameObject go = Make(name, position, parent);
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        return go;
    }

    public static int Main()
    {
        EngineHost.Reset();
        // Seeding makes every draw through UnityEngine.Random come out the same from run to run.
        UnityEngine.Random.InitState(1);
        int? result = null;
        // GameEnded is static, so this handler hears any game's die; result stays null until one
        // ends, then holds 1 for won or 0 for lost.
        MainGameScript.GameEnded += (game, r) => result = r;

        GameObject cam = Make("Main Camera", new Vector3(0, 0, -10));
        // The Camera is added before EDUCam so attachedCamera finds it, and MouseEventProccessor
        // converts the pointer through it.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        EDUCam eduCam = cam.AddComponent<EDUCam>();

        // Three stages 20 units apart: a background, a set and a good paw in each but the first.
        const int stages = 3;
        GameObject[] backgrounds = new GameObject[stages], sets = new GameObject[stages];
        GameObject goodPaws = Make("goodPaws", Vector3.zero);
        for (int i = 0; i < stages; i++)
        {
            backgrounds[i] = Make("background" + i, new Vector3(20 * i, 0, 0));
            sets[i] = Make("set" + i, new Vector3(20 * i, 0, 0));
            // Only stages 0 and 1 get a good paw, at x 3 and 23, three units right of their stage.
            if (i < stages - 1) Clickable("goodPaw" + i, new Vector3(20 * i + 3, 1, 0), goodPaws.transform);
        }
        // Bad paws: each shows one of its six pictures, chosen by BadPaws in its Awake.
        GameObject badHolder = Make("badPaws", Vector3.zero);
        for (int i = 0; i < 2; i++)
        {
            // The two bad paws sit at x -3 and -1, y -2, away from the good paws so their
            // colliders do not overlap.
            GameObject paw = Clickable("badPaw" + i, new Vector3(-3 + 2 * i, -2, 0), badHolder.transform);
            for (int f = 0; f < 6; f++) Make("frame" + f, paw.transform.position, paw.transform);
            // ObjectSequence is added after the six frames exist, so its Awake, run by
            // AddComponent, leaves only frame 0 active.
            paw.AddComponent<ObjectSequence>();
        }
        BadPaws badPaws = badHolder.AddComponent<BadPaws>();

        GameObject lives = Make("lifes", Vector3.zero);
        for (int i = 0; i < 3; i++) Make("life" + i, Vector3.zero, lives.transform);

        // All fields are set before the first EngineHost.Frame.
        PawsGame game = Make("SCRIPT", Vector3.zero).AddComponent<PawsGame>();
        game.badPawholder = badPaws;
        game.goodPawHolder = goodPaws;
        game.backgrounds = backgrounds;
        game.sets = sets;
        game.myCamera = eduCam;
        game.lifeHUD = lives.AddComponent<LifeHUD>();
        game.vortexEffect = Make("vortex", Vector3.zero);
        game.vortexEffect.SetActive(false);

        EngineHost.Frame();
        Console.WriteLine("PawsGame started at stage " + game.currentStage);
        EngineHost.Click(badHolder.transform.GetChild(0).gameObject);
        Console.WriteLine("clicked a bad paw: " + CountLives(lives) + " lives left");
        // Stops early once result is set, so at most two good paws are clicked.
        for (int i = 0; i < stages - 1 && result == null; i++)
        {
            EngineHost.Click(goodPaws.transform.GetChild(i).gameObject);
            EngineHost.Run(game.cameraMoveSpeed + 0.1f);
            Console.WriteLine("clicked good paw " + i + ": stage " + game.currentStage + ", camera at x " + cam.transform.position.x);
        }
        EngineHost.RunUntil(() => result != null, 5f);
        Console.WriteLine(result == null ? "PawsGame did not end" : "PawsGame ended: die(" + result + ") - " + (result == 1 ? "won" : "lost"));
        // Exit code 0 only for a win; a loss or a game that never ended gives 1.
        return result == 1 ? 0 : 1;
    }

    /// <summary>
    /// Counts children with activeSelf true, the same count LifeHUD.decreaseLifes returns.
    /// </summary>
    static int CountLives(GameObject lives)
    {
        int n = 0;
        foreach (Transform icon in lives.transform) if (icon.gameObject.activeSelf) n++;
        return n;
    }
}
