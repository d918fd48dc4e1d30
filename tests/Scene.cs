// Test helper: every test starts from an empty scene, a fresh temporary working folder (with the Midi
// folder the loader scans) and a fresh save folder, then builds the start's level.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene : IDisposable
{
    protected readonly string folder;
    protected Level L;
    protected GameManager gm => L.gm;
    protected Player_Manager pm => L.pm;

    protected Scene()
    {
        Engine.Reset();
        Debug.echo = false;
        Debug.logs.Clear();
        folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(folder, "Midi"));
        Directory.SetCurrentDirectory(folder);
        Application.persistentDataPath = Path.Combine(folder, "save");
    }

    protected Host host;

    /// <summary>Builds the level and runs its first frames through the start's host (Awake, Start, the first respawn, the save loaded).</summary>
    protected Level Boot(int frames = 1)
    {
        L = Level.Build();
        host = new Host(L);
        host.Step(frames);
        return L;
    }

    /// <summary>Every play of the named clip on any source of the scene, in no particular order.</summary>
    protected static List<(AudioClip clip, float volume, float pitch, Vector3 position, bool oneShot)> Played(string clip) =>
        Engine.Objects.SelectMany(g => g.GetComponents<AudioSource>()).SelectMany(s => s.played).Where(p => p.clip != null && p.clip.name == clip).ToList();

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");

    protected static void Press(KeyCode k, int frames = 1) { Input.SetKey(k, true); Engine.RunFrames(frames); Input.SetKey(k, false); }
    /// <summary>Runs the given game time in frames of the given length, then goes back to 0.02 s frames.</summary>
    protected static void RunSecondsAt(float frameTime, float seconds) { Engine.frameTime = frameTime; Engine.RunSeconds(seconds); Engine.frameTime = 0.02f; }

    /// <summary>Resets the scene; a script that threw during the test fails it, as the log would show in Unity.</summary>
    public void Dispose()
    {
        var thrown = Engine.exceptions.ToList();
        Engine.Reset();
        SteamManager.SetInitializedForTest(false);
        Steamworks.SteamUserStats.ResetForTest();
        Directory.SetCurrentDirectory(Path.GetTempPath());
        try { Directory.Delete(folder, true); } catch (IOException) { }
        Assert.Empty(thrown);
    }
}
