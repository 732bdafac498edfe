using System;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared scene helper: each test starts from an empty scene with a main camera, hears what die
/// hands to the host, and fails if a script threw during the frames.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected int? Result;
    /// <summary>How many times die has handed over a result.</summary>
    protected int Ends;
    protected readonly Camera Cam;
    /// <summary>Inactive holder for prefabs, kept out of play as Unity keeps prefabs out of the scene.</summary>
    protected readonly GameObject Prefabs;

    protected GameTest()
    {
        EngineHost.Reset();
        UnityEngine.Random.InitState(7);
        DificultyLevel.SelectedDifficulty = DificultyLevel.EASY;
        MainGameScript.GameEnded += OnGameEnded;
        Cam = Obj("Main Camera", new Vector3(0, 0, -10)).AddComponent<Camera>();
        Cam.gameObject.tag = "MainCamera";
        Prefabs = Obj("prefabs");
        Prefabs.SetActive(false);
    }

    void OnGameEnded(MainGameScript game, int result) { Ends++; if (Result == null) Result = result; }

    public virtual void Dispose()
    {
        MainGameScript.GameEnded -= OnGameEnded;
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>A new object at a position, under a parent when one is given.</summary>
    protected static GameObject Obj(string name, Vector3 position = default, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.position = position;
        return go;
    }

    /// <summary>A clickable object: a box collider of the given size.</summary>
    protected static GameObject Button(string name, Vector3 position, GameObject parent = null, float size = 1f)
    {
        GameObject go = Obj(name, position, parent);
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return go;
    }

    /// <summary>An ObjectSequence with the given number of children, named name_0, name_1...</summary>
    protected static ObjectSequence Sequence(string name, int children, Vector3 position = default, GameObject parent = null)
    {
        GameObject go = Obj(name, position, parent);
        for (int i = 0; i < children; i++) Obj(name + "_" + i, position, go);
        return go.AddComponent<ObjectSequence>();
    }

    /// <summary>A LifeHUD with one child icon a life.</summary>
    protected static LifeHUD Lifes(int count)
    {
        GameObject go = Obj("lifes");
        for (int i = 0; i < count; i++) Obj("life" + i, default, go);
        return go.AddComponent<LifeHUD>();
    }

    /// <summary>The life icons still shown.</summary>
    protected static int Lives(LifeHUD hud)
    {
        int n = 0;
        foreach (Transform icon in hud.transform) if (icon.gameObject.activeSelf) n++;
        return n;
    }

    protected static AudioClip Clip(float seconds = 0.5f)
    {
        return AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false);
    }

    protected static AudioClip[] Clips(int count, float seconds = 0.5f)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = Clip(seconds);
        return clips;
    }

    /// <summary>Holds the key down while on is true, releases it once on is false.</summary>
    protected static void Hold(KeyCode key, bool on)
    {
        if (on && !Input.GetKey(key)) EngineHost.KeyDown(key);
        else if (!on && Input.GetKey(key)) EngineHost.KeyUp(key);
    }

    protected static void Click(GameObject target) { EngineHost.Click(target); }

    /// <summary>Runs frames until die has handed over a result, or the time is up.</summary>
    protected bool RunToEnd(float maxSeconds) { return EngineHost.RunUntil(() => Result != null, maxSeconds); }
}
