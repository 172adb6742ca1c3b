/*
 * Covers the download prompt shown from the menu. All Now downloads and caches every listed scene
 * bundle behind a progress splash and then loads the chosen scene. As I Go fetches only the scene
 * being loaded. Offline, the prompt becomes a connection alert, and a bundle missing from the
 * content URL logs an error and loads nothing. Prompt opens the alert and checks that it was
 * recorded, and Downloads counts the logged fetches.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DownloadTests
{
    /// <summary>
    /// Becomes 1 once the menu has shown the download alert; it stays 0 when the offline alert
    /// appeared instead.
    /// </summary>
    const string MenuKey = "PromptDownloadFromMenu_1";

    /// <summary>The menu with the download prompt for Practice open.</summary>
    static Play Prompt()
    {
        Play p = new Play().Run("wait 1", "tap Button_Practice_off_G", "wait 0.1");
        Assert.True(p.Logged("[alert] Web-slinger | There's 20MB of additional content to download."));
        Assert.Equal(1, PlayerPrefs.GetInt(MenuKey));
        return p;
    }

    static int Downloads(Play p) => p.Count("[www] download");

    [Fact]
    public void AllNowCachesEveryListedSceneThenLoadsTheChosenOne()
    {
        Play p = Prompt().Run("alert All Now", "wait 0.04");
        Assert.True(Initialization.beginDownload && SceneLoader.Instance.isInitialDownload);
        Assert.Contains(GUI.drawn, d => d.Contains("splash-download"));
        // Progress starts at 0 of 5 scenes; 0.1 s later the label must show a count above 0.
        Assert.Contains(GUI.drawn, d => d.Contains("label \"0 / 5\""));
        Assert.Equal(5, SceneLoader.Instance.numScenesToDownload);
        p.Run("wait 0.1");
        Assert.Contains(GUI.drawn, d => d.Contains(" / 5\"") && !d.Contains("\"0 / 5"));
        p.Run("wait 1");
        Assert.Equal(5, Downloads(p));
        Assert.False(SceneLoader.Instance.isInitialDownload);
        Assert.Equal(1, PlayerPrefs.GetInt("PromptDownloadFromLaunch_1"));
        Assert.Equal(new[] { "Practice" }, Engine.LoadedScenes);
        Assert.True(SceneLoader.useLandscapeSplash);
        Assert.False(SceneLoader.Instance.bgMusic.isPlaying);
        // The game bundle is cached under the data folder, so starting the game later from the
        // menu leaves the fetch count at 5.
        Assert.True(File.Exists(Path.Combine(p.data, "cache", "1", "Game.unity3d")));

        p.Run("load Menu", "wait 0.5", "tap Button_WebSlinger_off_G", "wait 0.5");
        Assert.Equal(new[] { "Game" }, Engine.LoadedScenes);
        Assert.Equal(5, Downloads(p));
    }

    [Fact]
    public void AsIGoFetchesOnlyTheSceneThatLoads()
    {
        Play p = Prompt().Run("alert As I Go", "wait 0.5");
        Assert.Equal(1, Downloads(p));
        Assert.True(p.Logged("content/Practice.unity3d"));
        Assert.Equal(new[] { "Practice" }, Engine.LoadedScenes);
        Assert.False(SceneLoader.Instance.isInitialDownload);
    }

    [Fact]
    public void OfflineTheAlertIsAllAndAllNowCannotFetch()
    {
        Play p = new Play().Run("wait 1", "offline", "tap Button_Practice_off_G", "wait 0.5");
        Assert.True(p.Logged("[alert] Oops! | You need an Internet connection to proceed! | OK"));
        Assert.Equal(0, PlayerPrefs.GetInt(MenuKey));
        Assert.Equal(new[] { "Menu" }, Engine.LoadedScenes);
        p.Run("alert OK");
        Assert.True(p.Logged("OK button pressed"));

        // Going offline after the tap but before answering brings up a second offline alert, makes
        // All Now fetch nothing, and shows no splash.
        p.Run("online", "tap Button_Practice_off_G", "offline", "alert All Now", "wait 0.5");
        Assert.Equal(2, p.Count("[alert] Oops!"));
        Assert.Equal(0, Downloads(p));
        Assert.True(p.Logged("[error] Could not fetch Practice: Cannot connect"));
        Assert.Equal(new[] { "Menu" }, Engine.LoadedScenes);
        Assert.DoesNotContain(GUI.drawn, d => d.Contains("splash"));
    }

    [Fact]
    public void AMissingBundleIsLoggedAndNothingLoads()
    {
        Play p = Prompt();
        string content = Path.Combine(p.data, "content");
        Directory.CreateDirectory(content);
        // Points the content URL at an empty local folder, so fetching the Practice bundle gets
        // 404.
        SceneLoader.Instance.contentURL = "file://" + content + "/";
        p.Run("alert As I Go", "wait 0.5");
        Assert.True(p.Logged("[error] Could not fetch Practice: 404 Not Found"));
        Assert.Equal(new[] { "Menu" }, Engine.LoadedScenes);
        Assert.DoesNotContain(GUI.drawn, d => d.Contains("splash"));
    }
}
