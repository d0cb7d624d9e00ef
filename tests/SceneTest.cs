/*
 * Each test gets a fresh state: the base constructor clears the engine and the stores, shuts Steam
 * down, sets a Linux platform, resets a private static SeedScript field through reflection, and
 * sends console output to a buffer. Logged counts exact matching lines in that buffer, ignoring
 * trailing whitespace and "\r". Dispose restores the console.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SIS;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays a fresh session: empty scene, empty stores, statics as a new start leaves them.</summary>
public abstract class SceneTest : IDisposable {
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected SceneTest() {
        Engine.Clear();
        DBManager.ClearAll();
        SteamAPI.Shutdown();
        Application.platform = RuntimePlatform.LinuxPlayer;
        typeof(SeedScript).GetField("lastCoinTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0f);
        Console.SetOut(log);
    }

    public void Dispose() { Console.SetOut(console); }

    protected int Logged(string line) {
        return log.ToString().Split('\n').Count(l => l.TrimEnd() == line);
    }

    protected static GameplayStats Stats { get { return GameObject.Find("GameplayStats").GetComponent<GameplayStats>(); } }
}
