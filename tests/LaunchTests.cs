/*
 * Launching shows the portrait splash, keeps the screen awake, and ends on the menu with music
 * playing and the splash gone. A pause and resume ends one analytics session and starts another,
 * and End closes the last.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LaunchShowsTheMenuAndRecordsTheLaunch()
    {
        Play p = new Play();
        p.Run("wait 0.04");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Contains(GUI.drawn, d => d.Contains("splash-portrait"));
        p.Run("wait 3", "pause", "resume");
        p.runner.End();
        Assert.Equal(new[] { "Menu" }, Engine.LoadedScenes);
        Assert.Empty(GUI.drawn);
        Assert.True(Play.Shows("icon-gear.png") && Play.Shows("banner-ad-app.png") && Play.Shows("blank-bar-horizontal-slice.png"));
        Assert.False(Play.Shows("popup-settings.png") || Play.Shows("popup-moreapps-header.png"));
        Assert.True(SceneLoader.Instance.bgMusic.isPlaying);
        // Launch records one App Launched event, and each session start is paired with an end.
        Assert.Equal(new[] { "setContinueSessionMillis 60000", "onStartSession", "logEvent App Launched", "onEndSession", "onStartSession", "onEndSession" }, FlurryAndroid.calls);
    }
}
