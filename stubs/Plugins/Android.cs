// Stand-ins for the Android plug-ins: alerts, e-mail and gallery (EtceteraAndroid and its
// manager), analytics (FlurryAndroid), and the social network (FacebookAndroid), a sign-in
// service whose session opens when login is called. Each prints what the device would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;
    internal static void Clicked(string label) => alertButtonClickedEvent?.Invoke(label);
    public static void Reset() { alertButtonClickedEvent = null; }
}

public static class EtceteraAndroid
{
    /// <summary>The open alerts' buttons, newest last; an alert stays open until one is pressed.</summary>
    public static readonly List<string[]> openAlerts = new List<string[]>();

    public static void showAlert(string title, string message, string positiveButton) => Show(title, message, positiveButton);
    public static void showAlert(string title, string message, string positiveButton, string negativeButton) => Show(title, message, positiveButton, negativeButton);
    static void Show(string title, string message, params string[] buttons)
    {
        openAlerts.Add(buttons);
        Engine.Print("[alert] " + title + " | " + message + " | " + string.Join(", ", buttons));
    }

    /// <summary>Presses a button of the newest open alert that has it.</summary>
    public static bool press(string label)
    {
        string[] alert = openAlerts.LastOrDefault(a => a.Contains(label));
        if (alert == null) return false;
        openAlerts.Remove(alert);
        EtceteraAndroidManager.Clicked(label);
        return true;
    }

    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) => showEmailComposer(toAddress, subject, text, isHTML, null);
    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath) =>
        Engine.Print("[email] to: " + toAddress + " | subject: " + subject + (attachmentFilePath == null ? "" : " | attachment: " + attachmentFilePath));

    public static bool saveImageToGallery(string pathToPhoto, string title)
    {
        Engine.Print("[gallery] " + title + " <- " + pathToPhoto);
        return true;
    }
}

public static class FlurryAndroid
{
    /// <summary>Every call, in order, as it was printed.</summary>
    public static readonly List<string> calls = new List<string>();
    static void Call(string line) { calls.Add(line); Engine.Print("[flurry] " + line); }
    public static void setContinueSessionMillis(long milliseconds) => Call("setContinueSessionMillis " + milliseconds);
    public static void onStartSession(string apiKey) => Call("onStartSession");
    public static void onEndSession() => Call("onEndSession");
    public static void logEvent(string eventName, bool isTimed) => Call("logEvent " + eventName + (isTimed ? " (timed)" : ""));
    public static void endTimedEvent(string eventName) => Call("endTimedEvent " + eventName);
}

/// <summary>A sign-in service: not rebuilt. Its session opens when login is called.</summary>
public static class FacebookAndroid
{
    static bool session;
    public static void Reset() { session = false; }
    public static bool isSessionValid() => session;
    public static void login() { session = true; Engine.Print("[facebook] login: session open"); }
    public static void postImage(byte[] image, string message) => Engine.Print("[facebook] post image (" + image.Length + " bytes) \"" + message + "\"");
}
