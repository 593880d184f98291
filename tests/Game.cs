/*
 * Drives whole-game tests through one static helper. Start resets the Engine, the saved prefs, the
 * log and several static flags, then builds the scene and runs half a second so the lobby is up.
 * Play, Click and Back then feed taps and the Escape key, each followed by one 1/30 s frame. Every
 * message Unity logs is appended to Log, which tests search by prefix with Count. Because this
 * state is static and shared, test parallelization is switched off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the host does: the host's scene, the engine stand-in's frames and taps.
/// </summary>
static class Game
{
    /// <summary>
    /// Cleared on every Start, so it holds only the current run's messages; entries keep the text
    /// only, without stack or type.
    /// </summary>
    public static readonly List<string> Log = new List<string>();

    static Game()
    {
        // Subscribed once per process from the static constructor, so repeated Starts never add
        // handlers.
        Application.logMessageReceived += (text, stack, type) => Log.Add(text);
    }

    /// <summary>A new scene on a fresh install (or on the saved state), run until the lobby stands.</summary>
    public static void Start(bool fresh = true)
    {
        Engine.Clear();
        // Start(false) keeps PlayerPrefs, so a test can restart on the saved state.
        if (fresh) PlayerPrefs.DeleteAll();
        Log.Clear();
        Application.quitRequested = false;
        // Static flags survive a scene rebuild, so they are reset before Scene.Build; SetStatic
        // reaches non-public statics only.
        OnePF.OpenIAB.PayForTests(false);
        SetStatic(typeof(mobi.seldatra.GoogleAds), "bannerLoaded", false);
        SetStatic(typeof(GoogleAdsHandler), "interstitialLoaded", false);
        SetStatic(typeof(SpinCounter), "spinNumber", 0);
        // A fixed seed keeps random draws during start repeatable; tests that need a particular
        // spin reseed afterwards.
        UnityEngine.Random.seed = 7;
        Scene.Build();
        Engine.Run(0.5f);
    }

    /// <summary>From the lobby to the slots screen, past the first play's present.</summary>
    public static UISlotController Play()
    {
        Click("btn_play");
        Engine.Run(0.2f);
        // The first-play present is dismissed only when it appears, so later plays go straight on.
        if (Shown("wnd_extra_marks_present")) Click("wnd_extra_marks_present/btn_ok");
        return UISlotController.instance;
    }

    public static void Click(string path)
    {
        // Fails the test when nothing is tappable at the path, then runs one frame so the tap's
        // effects are in place for the next assertion.
        Assert.True(Engine.Click(path), "nothing to tap at " + path);
        Engine.Step(1 / 30f);
    }

    public static void Back()
    {
        Input.ReleaseKey(KeyCode.Escape);
        Engine.Step(1 / 30f);
    }

    public static bool Shown(string path) { return Engine.Find(path) != null; }
    public static T Get<T>(string path) where T : Component { return Engine.Find(path).GetComponent<T>(); }
    public static string Text(string path) { return Get<UILabel>(path).text; }
    /// <summary>
    /// Prefix match, so "[sound] intro" also counts lines that go on with loop and volume details.
    /// </summary>
    public static int Count(string line) { return Log.FindAll(l => l.StartsWith(line)).Count; }

    public static object Field(object o, string name)
    {
        // Finds public or non-public instance fields; an unknown name makes GetField return null
        // and GetValue then throws.
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    public static void Set(object o, string name, object value)
    {
        // Unlike Field, only non-public instance fields are found.
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
    }

    static void SetStatic(Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    [DllImport("libc.so.6")] static extern int dup(int fd);
    [DllImport("libc.so.6")] static extern int dup2(int fd, int fd2);
    [DllImport("libc.so.6")] static extern int open(string path, int flags, int mode);
    [DllImport("libc.so.6")] static extern int close(int fd);

    /// <summary>What the native tracker printed on standard output while the action ran.</summary>
    public static string NativeOutput(Action action)
    {
        string file = Path.GetTempFileName();
        // Keeps a copy of standard output so it can be put back afterwards.
        int saved = dup(1);
        int fd = open(file, 1 | 0x200, 0);
        // Descriptor 1 now writes into the temp file, so the descriptor from open is no longer
        // needed and is closed.
        dup2(fd, 1);
        close(fd);
        // The finally puts standard output back even if the action throws, before the file is read
        // and deleted.
        try { action(); }
        finally { dup2(saved, 1); close(saved); }
        string text = File.ReadAllText(file);
        File.Delete(file);
        return text;
    }
}
