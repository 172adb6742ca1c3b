/*
 * Each test builds a Play, which makes a fresh data folder under the temp path, exposes it through
 * GAME_DATA, lets a callback seed files there, resets static flags that an earlier run may have
 * changed, then starts the runner. Tests drive it with script lines and check the engine log, the
 * visible images and scene objects. Test parallelization is off because all of this state is
 * static.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game from the first scene, as the Player does, with its own data folder.</summary>
public class Play
{
    public readonly Runner runner;
    public readonly string data;

    public Play(Action<string> prepare = null)
    {
        data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        // This runs before the flags are reset and the runner starts, so seeded files such as
        // PlayerPrefs.txt already exist when the first scene reads them.
        prepare?.Invoke(data);
        Engine.Echo = false;
        Initialization.beginDownload = false;
        SceneLoader.useLandscapeSplash = false;
        TrackableEventHandler.trackableFound = false;
        TrackableEventHandler.trackableName = null;
        runner = Runner.Start();
    }

    /// <summary>Starts with the download prompt already answered for this version.</summary>
    public static Play Prompted() => new Play(d => File.WriteAllText(Path.Combine(d, "PlayerPrefs.txt"), "PromptDownloadFromMenu_1\t1\n"));

    public Play Run(params string[] lines) { foreach (string l in lines) runner.Run(l); return this; }
    public bool Logged(string text) => Engine.Log.Any(l => l.Contains(text));
    public int Count(string text) => Engine.Log.Count(l => l.Contains(text));
    public static bool Shows(string image) => UIToolkit.Visible().Any(s => s.imageName == image);
    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
