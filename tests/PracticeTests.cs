/*
 * Drives the Practice scene through scripted taps and waits, then checks arm animations, web
 * effects, decals, sounds and analytics timing. Range waits one second, loads the scene and lets
 * another 1.6 s pass before any tap. Decals finds the spawned decals by their clone name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PracticeTests
{
    static Play Range() => new Play().Run("wait 1", "load Practice", "wait 1.6");
    static GameObject[] Decals() => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == "WebDecal(Clone)").ToArray();

    [Fact]
    public void TapsAlternateTheArmsAndLeaveOneDecalPerShot()
    {
        Play p = Range();
        Assert.False(SceneLoader.Instance.bgMusic.isPlaying);
        Assert.Contains("logEvent WebshooterPractice (timed)", FlurryAndroid.calls);
        Assert.True(Play.Shows("icon-home.png") && Play.Shows("appicon-webslinger.png"));
        Assert.False(GameObject.Find("LeftRig") || GameObject.Find("SpideyGloves"));
        Assert.False(GameObject.Find("SpideyMeshC"));

        Animation left = GameObject.Find("LeftArm").animation, right = GameObject.Find("RightArm").animation;
        p.Run("tap 640 360");
        // The first tap plays the projectile animation on the left arm only.
        Assert.True(left.IsPlaying("practice-projectile") && !right.IsPlaying("practice-projectile"));
        p.Run("wait 0.1");
        Assert.True(GameObject.Find("LeftWeb").animation.IsPlaying("web"));
        Assert.True(GameObject.Find("LeftArm").GetComponentsInChildren<AudioSource>().Any(a => a.isPlaying && a.clip.name == "web-shot"));
        p.Run("tap 300 200");
        // The second tap, 0.1 s later, plays the projectile on the right arm, while Practice.cur
        // still reads 0.
        Assert.True(right.IsPlaying("practice-projectile"));
        Assert.Equal(0, Practice.cur);
        p.Run("wait 0.2");
        Assert.True(GameObject.Find("LeftWebMeshA").renderer.enabled);
        p.Run("wait 0.8");
        // One second after the taps both shots have landed: there are two decals, the pending
        // shot-position queue is empty, and the left web mesh is no longer shown.
        Assert.Equal(2, Decals().Length);
        Assert.Empty(Practice.lastShotPositionQ);
        Assert.False(GameObject.Find("LeftWebMeshA") && GameObject.Find("LeftWebMeshA").renderer.enabled);
        Assert.Equal(1f, Decals()[0].GetComponentInChildren<Renderer>().material.color.a);
        p.Run("wait 1");
        Assert.False(GameObject.Find("LeftWeb"));
        Assert.True(left.IsPlaying("idle"));
        p.Run("wait 3");
        // Three seconds later the decals are gone, and the hide message has been logged once for
        // each of the two shots.
        Assert.Empty(Decals());
        Assert.Equal(2, p.Count("Will you hide"));

        p.Run("tap 640 360", "wait 1.6");
        Assert.Single(Decals());
        p.Run("tap icon-home.png", "wait 0.1");
        // Leaving through the home icon ends the timed analytics event only once the half-second
        // scene change is done, not within 0.1 s.
        Assert.DoesNotContain("endTimedEvent WebshooterPractice", FlurryAndroid.calls);
        p.Run("wait 0.5");
        Assert.Contains("endTimedEvent WebshooterPractice", FlurryAndroid.calls);
        Assert.Equal(new[] { "Menu" }, Engine.LoadedScenes);
        Assert.False(SceneLoader.useLandscapeSplash);
    }

    [Fact]
    public void ATapWhileTheArmStillShootsIsIgnored()
    {
        Play p = Range().Run("tap 640 360", "tap 500 360", "wait 0.3", "tap 300 300");
        // Three taps give two shots, counting both queued positions and landed decals, and cur
        // stays 0; one second later a tap moves cur to 1.
        Assert.Equal(2, Practice.lastShotPositionQ.Count + Decals().Length);
        Assert.Equal(0, Practice.cur);
        p.Run("wait 1", "tap 300 300");
        Assert.Equal(1, Practice.cur);
    }

    [Fact]
    public void IntroCuesShowAndHideTheHeroParts()
    {
        // Waiting only 0.35 s after the load catches the intro after the gloves and the first two
        // meshes appear but before the later meshes do.
        Play p = new Play().Run("wait 1", "load Practice", "wait 0.35");
        Assert.True(GameObject.Find("SpideyGloves") && GameObject.Find("SpideyShooters"));
        Assert.True(GameObject.Find("SpideyMeshA").renderer.enabled && GameObject.Find("SpideyMeshB").renderer.enabled);
        Assert.False(GameObject.Find("SpideyMeshC") || GameObject.Find("SpideyMeshD"));
        // After another 1.2 s a later cue has removed the gloves and hidden the first mesh.
        p.Run("wait 1.2");
        Assert.False(GameObject.Find("SpideyGloves") || GameObject.Find("SpideyMeshA").renderer.enabled);
    }
}
