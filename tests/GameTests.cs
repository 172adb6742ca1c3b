/*
 * Plays rounds of the game scene, checking shots and score, health dots lost and refunded, the
 * quit popup stopping time, taunts raising object speed to a cap, and medkits healing. Private
 * state (score, zombie flag, spawn rate, medkit prefab) is read by reflection through Field. Shoot
 * waits for the nearest live spawned object and taps its screen position through the main camera.
 * Round can seed PlayerPrefs by handing Play a callback that writes a prefs file into the data
 * folder.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameTests
{
    static Play Round(string prefs = null)
    {
        // prefs holds tab-separated key and value lines for PlayerPrefs.txt; null passes no
        // callback, so nothing is written.
        Play p = new Play(prefs == null ? null : d => System.IO.File.WriteAllText(System.IO.Path.Combine(d, "PlayerPrefs.txt"), prefs));
        return p.Run("wait 1", "load Game");
    }

    /// <summary>
    /// Reads a private instance field; a wrong name makes GetField return null, so the call throws.
    /// </summary>
    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    static int Score() => Field<int>(GameObject.Find("SpideyCam").GetComponent<GameUI>(), "theScore");
    /// <summary>
    /// Red dots are health; a full bar shows 10.
    /// </summary>
    static int RedDots() => UIToolkit.Visible().Count(s => s.imageName == "menu-healthdot-red.png");

    /// <summary>Waits for a spawned object within the web's reach and taps its layer-14 target.</summary>
    static GameObject Shoot(Play p)
    {
        // Polls up to 300 steps of 0.04 s (12 s of game time). Each step picks the live object
        // with the smallest z, and only takes it once z is below 330.
        for (int i = 0; i < 300; i++)
        {
            GameObject o = GameObject.FindGameObjectsWithTag("WebObject").Where(w => !Field<bool>(w.GetComponent<WebObject>(), "isZombie"))
                .OrderBy(w => w.transform.position.z).FirstOrDefault();
            if (o != null && o.transform.position.z < 330)
            {
                p.runner.Tap(Camera.main.WorldToScreenPoint(o.transform.position));
                return o;
            }
            p.Run("wait 0.04");
        }
        return null;
    }

    [Fact]
    public void ShotsScoreAndDamageEndsTheRoundKeepingTheHighScore()
    {
        Play p = Round("HighScore\t5\n");
        Assert.False(SceneLoader.Instance.bgMusic.isPlaying);
        p.Run("wait 5");
        GameObject first = Shoot(p);
        p.Run("wait 1");
        GameObject second = Shoot(p);
        p.Run("wait 1");
        // Destroyed objects compare as false, so both shot objects must be gone.
        Assert.False(first || second);
        Assert.Equal(2, p.Count("Zombified"));
        int score = Score();
        Assert.True(score >= 20);
        // The score image shows the leading digit, for example score-2.png for a score of 23.
        Assert.True(Play.Shows("score-" + score.ToString()[0] + ".png"));

        // Waits up to 60 s of play for damage to end the round.
        for (int i = 0; i < 60 && !Play.Shows("popup-gameover.png"); i++) p.Run("wait 1");
        Assert.Equal(0, RedDots());
        Assert.True(Play.Shows("popup-gameover.png"));
        Assert.Equal("spidey-dies", GameObject.Find("SpideyCam").GetComponent<AudioSource>().clip.name);
        Assert.Empty(GameObject.FindGameObjectsWithTag("WebObject"));
        // The seeded high score of 5 is replaced by this round's score, which is at least 20.
        Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
        p.Run("tap btn-mainmenu.png", "wait 0.5");
        Assert.Equal(new[] { "Menu" }, Engine.LoadedScenes);
    }

    [Fact]
    public void TheQuitPopupPausesTimeUntilAnswered()
    {
        Play p = Round().Run("wait 1", "tap icon-home.png");
        Assert.Equal(0f, Time.timeScale);
        float t = Time.time;
        p.Run("wait 1");
        // With timeScale at 0, a 1 s wait leaves Time.time unchanged.
        Assert.Equal(t, Time.time);
        p.Run("tap btn-no.png");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Shows("popup-quit.png"));
        // Escape opens the quit popup just as the home icon did; answering yes leaves for the
        // menu.
        p.Run("key Escape", "tap btn-yes.png", "wait 0.5");
        Assert.Equal(new[] { "Menu" }, Engine.LoadedScenes);
    }

    [Fact]
    public void RefundsOfHealAndKillStreakStopAtFullHealth()
    {
        Round().Run("wait 0.1");
        GameUI ui = GameObject.Find("SpideyCam").GetComponent<GameUI>();
        // From 10 dots, losing 5 leaves 5; one heal adds 3 dots and 30 points.
        ui.LosePoints(5);
        Assert.Equal(5, RedDots());
        ui.OnHeal();
        Assert.Equal(8, RedDots());
        Assert.Equal(30, Score());
        ui.LosePoints(4);
        // 4 lost leaves 4, a heal gives 7, and a second heal gives 10.
        ui.OnHeal();
        Assert.Equal(7, RedDots());
        ui.OnHeal();
        Assert.Equal(10, RedDots());

        ui.LosePoints(3);
        // At 7 dots nine kills change nothing; the tenth kill adds 2 (7 to 9), and from 8 ten
        // kills reach 10.
        for (int k = 0; k < 9; k++) ui.OnKill(10);
        Assert.Equal(7, RedDots());
        ui.OnKill(10);
        Assert.Equal(9, RedDots());
        ui.LosePoints(1);
        for (int k = 0; k < 10; k++) ui.OnKill(10);
        Assert.Equal(10, RedDots());
    }

    [Fact]
    public void TauntsSpeedObjectsUpToTheCaps()
    {
        Round().Run("wait 0.1");
        SpawnObject spawner = GameObject.Find("Spawner").GetComponent<SpawnObject>();
        Assert.Equal(15000f, SpawnObject.objectSpeed);
        Assert.Equal(1.5f, Field<float>(spawner, "spawnRate"));
        // Three taunts double the speed to its 30000 cap and bring spawnRate from 1.5 to 0.75;
        // three more keep the speed capped while spawnRate falls to 0.25.
        for (int k = 0; k < 3; k++) spawner.IncreaseObjectSpeed();
        Assert.Equal(30000f, SpawnObject.objectSpeed);
        Assert.Equal(0.75f, Field<float>(spawner, "spawnRate"), 3);
        for (int k = 0; k < 3; k++) spawner.IncreaseObjectSpeed();
        Assert.Equal(30000f, SpawnObject.objectSpeed);
        Assert.Equal(0.25f, Field<float>(spawner, "spawnRate"), 3);
    }

    [Fact]
    public void AnObjectHitTwiceScoresOnceAndAMedkitHeals()
    {
        Play p = Round().Run("wait 7");
        GameObject o = GameObject.FindGameObjectsWithTag("WebObject").First();
        // A second Zombify on the same object must not score again; the single score is 10 or 30,
        // depending on what spawned first.
        o.GetComponent<WebObject>().Zombify();
        o.GetComponent<WebObject>().Zombify();
        int once = Score();
        Assert.True(once == 10 || once == 30);
        p.Run("wait 1");
        Assert.False(o);

        GameUI ui = GameObject.Find("SpideyCam").GetComponent<GameUI>();
        ui.LosePoints(2);
        // Instantiates the spawner's private medkit prefab directly at z 400 rather than waiting
        // for one to spawn.
        GameObject kit = (GameObject)Object.Instantiate(Field<GameObject>(GameObject.Find("Spawner").GetComponent<SpawnObject>(), "MediKit"), new Vector3(0, 0, 400), Quaternion.identity);
        p.Run("wait 0.1");
        kit.GetComponent<MediKit>().Zombify();
        p.Run("wait 0.1");
        // The medkit adds 30 points and refills the 2 lost dots back to 10.
        Assert.Equal(once + 30, Score());
        Assert.Equal(10, RedDots());
        Assert.Equal("medkit", GameObject.Find("AltAudioSource").GetComponent<AudioSource>().clip.name);
        Assert.False(kit);
    }
}
