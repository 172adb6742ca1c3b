/*
 * Runs the photo booth. Flyer goes from the base scene through the slide-up menu and the intro
 * popup into the flyer experience. The tests cover marker tracking, the wall fading in, capturing
 * then saving or emailing a PNG, a social post that needs a login first, and hiding the capture
 * buttons while the marker is lost.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PhotoTests
{
    /// <summary>The booth with the flyer experience launched from the slide-up menu.</summary>
    static Play Flyer()
    {
        Play p = new Play().Run("wait 1", "load MeetSpidey_Base", "wait 0.5");
        Assert.False(SceneLoader.Instance.bgMusic.isPlaying);
        Assert.True(Play.Shows("popup-photo-intro.png") && Play.Shows("icon-home.png") && Play.Shows("photo-slider-flyer.png"));
        Assert.True(UI().slideMenuIsUp && Play.Shows("slider-arrow-left.png"));
        // The tab toggles the slide menu; 0.3 s lets each slide finish before the next tap.
        p.Run("tap photo-banner-tab-down.png", "wait 0.3");
        Assert.False(UI().slideMenuIsUp);
        p.Run("tap photo-banner-tab-up.png", "wait 0.3", "tap photo-slider-flyer.png");
        Assert.True(Play.Shows("canada-popup-photo-flyer.png") && !Play.Shows("popup-photo-intro.png"));
        // Launching loads the flyer scene on top of the base scene.
        return p.Run("tap btn-launch.png", "wait 1");
    }

    static PhotoUI UI() => Play.Find<PhotoUI>("PhotoUI");

    [Fact]
    public void TheFlyerIsTrackedCapturedAndSaved()
    {
        Play p = Flyer();
        Assert.Equal(new[] { "MeetSpidey_Base", "MeetSpidey_Flyer" }, Engine.LoadedScenes);
        Assert.Contains("logEvent Flyer (timed)", FlurryAndroid.calls);
        Assert.NotNull(UI().sceneController);
        Assert.False(UI().slideMenuIsUp || Play.Shows("canada-popup-photo-flyer.png"));
        Assert.True(Play.Shows("call-to-action-pop.png"));
        // The marker step makes the flyer content render within 0.1 s.
        p.Run("marker Flyer", "wait 0.1");
        Assert.True(GameObject.Find("SpideyFlyerContent").renderer.enabled);
        p.Run("wait 0.8");
        // Counting from the marker: the wall is still hidden at 0.9 s, visible but partly
        // transparent at 1.2 s, and the shadow shows by 2.2 s.
        Assert.False(GameObject.Find("Wall").renderer.enabled || GameObject.Find("WallShadow").renderer.enabled);
        p.Run("wait 0.3");
        Assert.True(GameObject.Find("Wall").renderer.enabled && GameObject.Find("Wall").renderer.material.color.a < 1);
        p.Run("wait 1");
        Assert.True(GameObject.Find("WallShadow").renderer.enabled);
        Assert.True(Play.Shows("button-camera.png") && Play.Shows("button-refresh.png"));

        p.Run("tap button-camera.png", "wait 0.1");
        Assert.True(UI().shutter.isPlaying);
        // The screenshot is written to the data folder.
        string png = Path.Combine(p.data, "Screenshot.png");
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png)[..4]);
        Assert.Contains(GUI.drawn, d => d.StartsWith("texture Screenshot"));
        Assert.True(Play.Shows("popup-photo-low.png") && Play.Shows("button-save.png") && Play.Shows("button-mail.png"));
        Assert.Contains("logEvent PhotoTaken", FlurryAndroid.calls);
        p.Run("tap button-save.png", "wait 0.1");
        Assert.Equal(1, p.Count("[gallery]"));
        Assert.Contains("logEvent PhotoSaved", FlurryAndroid.calls);
        // Saving closes the share popup and stops the screenshot texture from drawing.
        Assert.False(Play.Shows("button-save.png") || GUI.drawn.Count > 0);

        // Each share needs a fresh capture, since saving closed the previous popup.
        p.Run("tap button-camera.png", "wait 0.1", "tap button-mail.png", "wait 0.1");
        // The email goes to an empty recipient with the screenshot attached.
        Assert.True(p.Logged("[email] to:  | subject: Web-slinger photo | attachment: " + png));
        Assert.Contains("logEvent PhotoEmailed", FlurryAndroid.calls);
        p.Run("tap button-refresh.png", "wait 0.1");
        Assert.True(GameObject.Find("SpideyFlyerContent").animation.IsPlaying("flyer") && !Play.Shows("button-refresh.png"));
        p.Run("tap icon-home.png", "wait 0.5");
        Assert.Contains("endTimedEvent Flyer", FlurryAndroid.calls);
        Assert.Equal(new[] { "Menu" }, Engine.LoadedScenes);
    }

    [Fact]
    public void TheSocialPostNeedsALoginFirst()
    {
        // 2.5 s after the marker is past the 2.2 s when the capture buttons appear.
        Play p = Flyer().Run("marker Flyer", "wait 2.5", "tap button-camera.png", "wait 0.1", "tap button-fb.png", "wait 0.1");
        Assert.True(p.Logged("[facebook] login") && !p.Logged("[facebook] post"));
        Assert.True(Play.Shows("button-fb.png") && UI().shareMenuIsUp);
        // The first tap only logged in; the second tap posts and closes the share menu.
        p.Run("tap button-fb.png", "wait 0.1");
        Assert.True(p.Logged("[facebook] post image"));
        Assert.Contains("logEvent PhotoPostedToFacebook", FlurryAndroid.calls);
        Assert.False(Play.Shows("button-fb.png") || UI().shareMenuIsUp);
    }

    [Fact]
    public void TheCameraButtonHidesWhileTheMarkerIsLost()
    {
        Play p = Flyer().Run("marker Flyer", "wait 2.5");
        Assert.True(Play.Shows("button-camera.png"));
        p.Run("lost", "wait 0.5");
        Assert.False(Play.Shows("button-camera.png") || Play.Shows("button-refresh.png"));
        Assert.False(GameObject.Find("SpideyFlyerContent").renderer.enabled);
        // Tap returns false for a button that is not shown, so no photo is taken.
        Assert.False(p.runner.Tap("button-camera.png"));
        Assert.DoesNotContain("logEvent PhotoTaken", FlurryAndroid.calls);
    }
}
