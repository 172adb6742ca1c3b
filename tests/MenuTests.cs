/*
 * Drives the main menu. 3D buttons light on press and act only when released over the same button;
 * scene buttons load their scenes after the download offer; the settings and more-apps popups
 * block the menu and open links; the WhatsNext page shows its pictures. OnScreen projects a named
 * object through the main camera so raw touches land on it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static Vector3 OnScreen(string name) => Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
    static Menu TheMenu() => Play.Find<Menu>("Menu");

    [Fact]
    public void ThreeDButtonsActOnlyOnAReleaseOverThePressedButton()
    {
        Play p = new Play().Run("wait 1");
        Menu m = TheMenu();
        // Pressing lights the button, but releasing over a different button cancels: no light,
        // transition, swoosh or popup.
        Input.Touch(OnScreen("Button_Game_Off_G"), true);
        Engine.Frame();
        Assert.True(m.gameButtonOn.enabled);
        Input.Touch(OnScreen("Button_MoreApps_On_G"), false);
        Engine.Frame();
        Assert.False(m.gameButtonOn.enabled || m.swooshIn.isPlaying || Play.Shows("popup-moreapps-header.png"));

        // A full tap plays the transition forward at speed 3 and fades the back icon in, reaching
        // alpha 1 within 0.5 s.
        p.Run("tap Button_Game_Off_G");
        AnimationState transition = m.menu3d.animation["transition"];
        Assert.True(m.menu3d.animation.IsPlaying("transition") && transition.speed == 3 && m.swooshIn.isPlaying);
        Assert.True(Play.Shows("icon-back.png") && m.backButton.alpha < 1);
        p.Run("wait 0.5");
        Assert.Equal(1f, m.backButton.alpha);
        // Back plays the same clip at speed -3 from partway through and hides the back icon.
        p.Run("wait 1", "tap icon-back.png");
        Assert.True(m.menu3d.animation.IsPlaying("transition") && transition.speed == -3 && transition.time < transition.length);
        Assert.True(m.swooshOut.isPlaying && !Play.Shows("icon-back.png"));
    }

    [Fact]
    public void ButtonsLoadTheirScenesOnceTheDownloadWasOffered()
    {
        // Play.Prompted starts from the state where the download was already offered, so the scene
        // buttons load directly.
        Play p = Play.Prompted().Run("wait 1");
        // Anti-aliasing is 8 on the menu and drops to 0 in WhatsNext.
        Assert.Equal(8, QualitySettings.antiAliasing);
        p.Run("tap Button_TruckTour_Off_G", "wait 0.5");
        Assert.Equal(new[] { "WhatsNext" }, Engine.LoadedScenes);
        Assert.Contains("logEvent WhatsNext", FlurryAndroid.calls);
        Assert.Equal(0, QualitySettings.antiAliasing);

        p.Run("load Menu", "wait 0.5", "tap Button_Practice_off_G", "wait 0.5");
        Assert.Equal(new[] { "Practice" }, Engine.LoadedScenes);
        Assert.True(SceneLoader.useLandscapeSplash);
        Assert.False(SceneLoader.Instance.bgMusic.isPlaying);
        p.Run("load Menu", "wait 0.5");
        Assert.True(SceneLoader.Instance.bgMusic.isPlaying);

        p.Run("tap Button_WebSlinger_off_G", "wait 0.5");
        Assert.Equal(new[] { "Game" }, Engine.LoadedScenes);
        // useLandscapeSplash is static and stays true after the game; clearing it shows that the
        // photo scene leaves it false.
        SceneLoader.useLandscapeSplash = false;
        p.Run("load Menu", "wait 0.5", "tap Button_PhotoShoot_Off_G", "wait 0.5");
        Assert.Equal(new[] { "MeetSpidey_Base" }, Engine.LoadedScenes);
        Assert.Contains("logEvent Photo Launched", FlurryAndroid.calls);
        Assert.False(SceneLoader.useLandscapeSplash);
    }

    [Fact]
    public void PopupsBlockTheMenuUntilClosedAndOpenTheirLinks()
    {
        Play p = new Play().Run("wait 1", "tap icon-gear.png");
        Menu m = TheMenu();
        Assert.True(Play.Shows("popup-settings.png") && Play.Shows("BG_Overlay.png"));
        // While a popup is up, the gear and back buttons are disabled, and a tap on a 3D button
        // starts nothing.
        Assert.True(m.settingsButton.disabled && m.backButton.disabled);
        p.Run("tap Button_Game_Off_G");
        Assert.False(m.menu3d.animation.isPlaying || m.gameButtonOn.enabled);
        p.Run("tap popup-settings-terms.png", "tap popup-settings-support.png");
        Assert.True(p.Logged("[url] http://www.vendor.example/app/legal/") && p.Logged("[email] to: support@vendor.example"));
        // button-2x.png closes the popup and re-enables both buttons.
        p.Run("tap button-2x.png");
        Assert.False(Play.Shows("popup-settings.png") || Play.Shows("BG_Overlay.png") || m.settingsButton.disabled || m.backButton.disabled);

        p.Run("tap Button_MoreApps_On_G");
        Assert.True(Play.Shows("popup-moreapps-header.png") && m.settingsButton.disabled);
        p.Run("tap popup-moreapps-gameloft.png");
        Assert.True(p.Logged("[url] https://play.google.com/store/apps/developer?id=Gameloft"));
        p.Run("tap button-2x.png");
        Assert.False(Play.Shows("popup-moreapps-header.png") || m.settingsButton.disabled);

        // The banner both logs an analytics event and opens its link.
        p.Run("tap banner-ad-app.png");
        Assert.Contains("logEvent Comic Reader Redirect", FlurryAndroid.calls);
        Assert.True(p.Logged("[url] http://www.client.example/ar"));
    }

    [Fact]
    public void WhatsNextShowsItsPicturesLinksOutAndGoesHome()
    {
        Play p = new Play().Run("wait 1", "tap Button_TruckTour_Off_G", "wait 0.5");
        // Every listed picture must be shown; Play.Shows is passed to All directly.
        Assert.True(new[] { "blank-bar-horizontal-slice.png", "menu-next-title-next.png", "menu-next-07-03-dvd.png", "menu-next-13-32-extra.png" }.All(Play.Shows));
        Assert.True(SceneLoader.Instance.bgMusic.isPlaying);
        p.Run("tap menu-next-13-32-extra-link.png");
        Assert.True(p.Logged("[url] http://promo.example/Spider-Man"));
        Assert.Contains("logEvent JalvaviaClickThru", FlurryAndroid.calls);
        // Going home from WhatsNext keeps the menu music playing.
        p.Run("tap icon-home.png", "wait 0.5");
        Assert.Equal(new[] { "Menu" }, Engine.LoadedScenes);
        Assert.True(SceneLoader.Instance.bgMusic.isPlaying);
    }
}
