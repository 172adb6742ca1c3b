/*
 * Forwards app lifecycle and menu or gameplay occurrences to the Android Flurry analytics plugin.
 * Start sets the session continuation window, opens a session with the stored key and logs a
 * launch event. Pausing ends the session, resuming reopens it, and quitting ends it. Every public
 * method funnels into flurryEvent, which either logs an event (plain or timed) or ends a timed
 * event by name. Timed pairs such as GameStarted/GameEnded and EnableTracker/DisableTracker must
 * pass identical names so the end call matches the start.
 */
using UnityEngine;

public class FlurryMetricsController : MonoBehaviour
{

    bool wake;

    private string flurryAndroidAPIKey= "YOUR_FLURRY_API_KEY";
    // Use this for initialization
    void Start()
    {
        // 60000 milliseconds is one minute; set ahead of onStartSession so the value is in place
        // when the session opens.
        FlurryAndroid.setContinueSessionMillis(60000);
        FlurryAndroid.onStartSession(flurryAndroidAPIKey);
        flurryEvent("App Launched", false, false);
    }

    void OnApplicationQuit()
    {
        FlurryAndroid.onEndSession();
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            FlurryAndroid.onEndSession();
        } else
        {
            FlurryAndroid.onStartSession(flurryAndroidAPIKey);
        }
    }

    public void ComicReaderRedirect()
    {
        flurryEvent("Comic Reader Redirect", false, false);
    }

    public void WeaponUnlocked(string weapon)
    {
        flurryEvent(weapon, false, false);
    }

    public void PhotoLaunched()
    {
        flurryEvent("Photo Launched", false, false);
    }

    /// <summary>
    /// The tracker name is itself the event name, so a timed event opened here is closed only by
    /// DisableTracker with the same string.
    /// </summary>
    public void EnableTracker(string trackerName)
    {
        flurryEvent(trackerName, true, false);
    }

    public void DisableTracker(string trackerName)
    {
        flurryEvent(trackerName, true, true);
    } 

    public void PhotoTaken()
    {
        flurryEvent("PhotoTaken", false, false);
    }

    public void PhotoSaved()
    {
        flurryEvent("PhotoSaved", false, false);
    }

    public void PhotoEmailed()
    {
        flurryEvent("PhotoEmailed", false, false);
    }

    public void PhotoPostedToFacebook()
    {
        flurryEvent("PhotoPostedToFacebook", false, false);
    }

    public void GameStarted()
    {
        flurryEvent("Game Play", true, false);
    }

    public void GameEnded()
    {
        flurryEvent("Game Play", true, true);
    }
    /// <summary>
    /// isEnding wins over timed: when it is true, timed is ignored and the named timed event is
    /// ended, e.g. ("Game Play", true, true) closes the timer opened by GameStarted.
    /// </summary>
    public void flurryEvent(string eventName, bool timed, bool isEnding)
    {
        if (isEnding)
        {
            Debug.Log("FLURRYEVENT().endTimedEvent -> " + eventName);

            FlurryAndroid.endTimedEvent(eventName);
        } else
        {
            Debug.Log("FLURRYEVENT().logEvent -> " + eventName + " " + timed);
            FlurryAndroid.logEvent(eventName, timed);
        }
    }
}
