/*
 * Drives the Unlock scene. Repair seeds PlayerPrefs.txt with tab-separated key and value lines,
 * loads the scene and waits half a second. Tests select a part by tapping its icon, confirm it
 * with the repair button and then send a marker scan. They check the saved key, the repair
 * animations and sounds, the analytics calls and the buttons that follow.
 */
using UnityEngine;
using Xunit;

public class UnlockTests
{
    /// <summary>
    /// An empty prefs string leaves every part locked, and each line such as "LeftTwo\t1" marks one
    /// part as already done.
    /// </summary>
    static Play Repair(string prefs = "") =>
        new Play(d => System.IO.File.WriteAllText(System.IO.Path.Combine(d, "PlayerPrefs.txt"), prefs)).Run("wait 1", "load Unlock", "wait 0.5");

    [Fact]
    public void AConfirmedPartIsSavedWhenItsMarkerIsScanned()
    {
        Play p = Repair("LeftTwo\t1\n");
        Animation left = GameObject.Find("LeftArm").animation;
        UnlockManager manager = Play.Find<UnlockManager>("UnlockManager");
        Assert.False(SceneLoader.Instance.bgMusic.isPlaying);
        Assert.True(left.IsPlaying("damaged_idle_full") && manager.damaged.isPlaying);
        Assert.True(Play.Shows("popup-unlock-start.png"));
        // The seeded LeftTwo part shows its unlocked icon instead of the plain one.
        Assert.True(Play.Shows("unlock-left-two-unlock.png") && !Play.Shows("unlock-left-two.png"));

        p.Run("tap unlock-left-one.png");
        // Tapping a part icon swaps the open popup, first replacing the start popup and then
        // replacing the previous part's popup.
        Assert.True(Play.Shows("canada-popup-unlock-grocery.png") && !Play.Shows("popup-unlock-start.png"));
        p.Run("tap unlock-right-one.png");
        Assert.True(Play.Shows("canada-popup-unlock-toys.png") && !Play.Shows("canada-popup-unlock-grocery.png"));
        // Tapping the highlighted -on icon of the selected part closes its popup.
        p.Run("tap unlock-right-one-on.png");
        Assert.False(Play.Shows("canada-popup-unlock-toys.png"));
        p.Run("tap unlock-left-one.png", "tap btn-repair.png");
        // Selecting left-one again and pressing repair records index 0 as the confirmed part and
        // closes the popup.
        Assert.Equal(0, Play.Find<UnlockUI>("UnlockUI").confirmedIndex);
        Assert.False(Play.Shows("canada-popup-unlock-grocery.png"));

        // A scan of the marker that matches the confirmed part saves LeftOne as 1 within 0.1 s and
        // plays the repair animation on both arms, while the damaged sound keeps playing.
        p.Run("marker GroceryFlyer", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("LeftOne"));
        Assert.True(left.IsPlaying("repair-left") && GameObject.Find("RightArm").animation.IsPlaying("repair-left"));
        Assert.True(manager.repair.isPlaying && manager.damaged.isPlaying);
        Assert.Contains("logEvent LeftOne (timed)", FlurryAndroid.calls);
        Assert.True(Play.Shows("unlock-left-one-unlock.png") && !Play.Shows("unlock-left-one-on.png"));
        Assert.True(GameObject.Find("GroceryPart").renderer.enabled);
        // After the marker is lost and four seconds pass, the arm is idle again and the timed
        // event has been logged only once.
        p.Run("lost", "wait 4");
        Assert.True(left.IsPlaying("idle"));
        Assert.Single(FlurryAndroid.calls.FindAll(c => c == "logEvent LeftOne (timed)"));
        Assert.True(Play.Shows("btn-playgame.png") && Play.Shows("btn-repairmore.png"));
        p.Run("tap btn-repairmore.png");
        // Repair more hides the buttons without opening another popup, and picking a part brings
        // the play button back.
        Assert.False(Play.Shows("btn-repairmore.png") || Play.Shows("popup-unlock-more.png"));
        p.Run("tap unlock-right-one.png");
        Assert.True(Play.Shows("btn-playgame.png"));
        p.Run("tap btn-playgame.png", "wait 0.5");
        Assert.Equal(new[] { "Game" }, Engine.LoadedScenes);
        Assert.True(SceneLoader.useLandscapeSplash);
    }

    [Fact]
    public void AMarkerMatchingNoConfirmedPartDoesNothing()
    {
        // Neither the Toys nor the Mobile marker matches the confirmed left-one part, so no key is
        // saved, the arm stays damaged and no repair sound plays.
        Play p = Repair().Run("tap unlock-left-one.png", "tap btn-repair.png", "marker ToysFlyer", "wait 1", "lost", "marker MobileFlyer", "wait 1");
        Assert.Equal(0, PlayerPrefs.GetInt("RightOne") + PlayerPrefs.GetInt("LeftTwo") + PlayerPrefs.GetInt("LeftOne"));
        Assert.True(GameObject.Find("LeftArm").animation.IsPlaying("damaged_idle_full"));
        Assert.False(Play.Find<UnlockManager>("UnlockManager").repair.isPlaying);
        p.Run("tap icon-home.png", "wait 0.5");
        Assert.Equal(new[] { "Menu" }, Engine.LoadedScenes);
    }

    [Fact]
    public void BothArmsWholeOfferTheCompletePopup()
    {
        // With the other three parts seeded, repairing right-two leaves both arms whole, so the
        // damaged sound stops at once and the complete popup appears after four seconds.
        Play p = Repair("LeftOne\t1\nLeftTwo\t1\nRightOne\t1\n").Run("tap unlock-right-two.png", "tap btn-repair.png", "marker ApparelFlyer", "wait 0.1");
        UnlockManager manager = Play.Find<UnlockManager>("UnlockManager");
        Assert.False(manager.damaged.isPlaying);
        p.Run("wait 4");
        Assert.True(GameObject.Find("RightArm").animation.IsPlaying("idle"));
        Assert.True(Play.Shows("popup-unlock-complete.png") && Play.Shows("btn-playgame.png"));
    }
}
