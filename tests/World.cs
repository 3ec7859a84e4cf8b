using System;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example's scenes on a fresh stand-in world, driven as a player would.
/// </summary>
static class World
{
    static World() { Scenes.Register(); }

    // Fresh start with no saved data; prefs are set before the scene loads.
    public static void Start(string scene = "Menu", Action prefs = null, float seconds = 1)
    {
        DOTween.KillAll();
        Player.Reset();
        if (prefs != null) prefs();
        Load(scene, seconds);
    }

    public static void Load(string scene, float seconds = 1)
    {
        SceneManager.LoadScene(scene);
        Player.Run(seconds);
    }

    public static GameObject Find(string name)
    {
        var go = Program.Find(name);
        Assert.True(go != null, "no object " + name);
        return go;
    }

    public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

    public static void Tap(string name, float seconds = 1) { Tap(Find(name), seconds); }

    public static void Tap(GameObject go, float seconds = 1)
    {
        Assert.True(Player.Tap(go), "tap " + go.name);
        Player.Run(seconds);
    }

    public static void Back(float seconds = 1)
    {
        Player.Back();
        Player.Run(seconds);
    }

    // What the game writes to the output while the action runs.
    public static string Output(Action action)
    {
        var old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(old); }
        return writer.ToString();
    }
}
