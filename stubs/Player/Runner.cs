// Stand-in for the engine's player: the script runner. Each command is one line; `#` starts a
// comment. See README.md for the commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class Runner
{
    /// <summary>Starts the game as the engine does: a fresh engine, then the first scene.</summary>
    public static Runner Start()
    {
        Engine.Reset();
        EtceteraAndroidManager.Reset();
        EtceteraAndroid.openAlerts.Clear();
        FlurryAndroid.calls.Clear();
        FacebookAndroid.Reset();
        Scenes.Register();
        Engine.LoadNow("Initialization");
        return new Runner();
    }

    public void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / Engine.FrameTime);
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    /// <summary>Finger down at the point (x from the left, y from the bottom), up on the next frame.</summary>
    public void Tap(Vector3 point)
    {
        Input.Touch(point, true);
        Engine.Frame();
        Input.Touch(point, false);
        Engine.Frame();
    }

    /// <summary>The visible UI sprite of that image name, else the active 3D object of that name
    /// nearest the camera; false when there is neither.</summary>
    public bool Tap(string name)
    {
        UISprite sprite = UIToolkit.Visible().Where(s => s.imageName == name).OrderBy(s => s.zIndex).LastOrDefault();
        if (sprite != null)
        {
            Tap(Reachable(sprite));
            return true;
        }
        Camera cam = Camera.main;
        GameObject target = cam == null ? null : AllActive().Where(g => g.name == name).OrderBy(g => Vector3.Distance(g.transform.position, cam.transform.position)).FirstOrDefault();
        if (target == null) { Engine.Print("[player] nothing to tap named " + name); return false; }
        BoxCollider box = target.GetComponent<BoxCollider>();
        Vector3 at = box != null ? target.transform.position + target.transform.rotation * box.center : target.transform.position;
        Tap(cam.WorldToScreenPoint(at));
        return true;
    }

    /// <summary>The sprite's centre, or where another button covers that, the point of the sprite
    /// nearest its centre where the hit test finds the sprite itself.</summary>
    static Vector3 Reachable(UISprite sprite)
    {
        Rect r = sprite.screenRect;
        Vector3 centre = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
        if (!(sprite is UIButton)) return centre;
        const int n = 16;
        return Enumerable.Range(0, (n + 1) * (n + 1))
            .Select(i => new Vector3(r.x + r.width * (i % (n + 1)) / n, r.y + r.height * (i / (n + 1)) / n, 0))
            .Where(q => UIToolkit.ButtonAt(q) == sprite)
            .OrderBy(q => Vector3.Distance(q, centre)).DefaultIfEmpty(centre).First();
    }

    static GameObject[] AllActive() => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToArray();

    public void Marker(string name)
    {
        TrackableBehaviour[] all = Object.FindObjectsOfType<TrackableBehaviour>();
        foreach (TrackableBehaviour t in all)
            if (t.TrackableName != name) t.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        foreach (TrackableBehaviour t in all)
            if (t.TrackableName == name) t.SetStatus(TrackableBehaviour.Status.TRACKED);
    }

    public void Run(string line)
    {
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        string[] w = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        string arg = w.Length > 1 ? w[1].Trim() : "";
        switch (w[0])
        {
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "tap":
                string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                    Tap(new Vector3(x, y, 0));
                else Tap(arg);
                break;
            case "key":
                Input.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                Engine.Frame();
                break;
            case "alert":
                if (!EtceteraAndroid.press(arg)) Engine.Print("[player] no open alert has the button " + arg);
                break;
            case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
            case "marker": Marker(arg); break;
            case "lost": Marker(null); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "load": Engine.LoadNow(arg); break;
            case "screen": Screen(); break;
            default: Engine.Print("[player] unknown command: " + line.Trim()); break;
        }
    }

    /// <summary>Prints the loaded scenes, the visible UI sprites, the active objects that render,
    /// what OnGUI drew and the sounds playing.</summary>
    public void Screen()
    {
        Engine.Print("[screen] scenes: " + string.Join(", ", Engine.LoadedScenes));
        foreach (UISprite s in UIToolkit.Visible())
        {
            Rect r = s.screenRect;
            Engine.Print(string.Format(CultureInfo.InvariantCulture, "[screen] sprite {0} at ({1:F0}, {2:F0}) {3:F0}x{4:F0}{5}{6}", s.imageName, r.x, r.y, r.width, r.height,
                s is UIButton b && b.disabled ? " disabled" : "", s.alpha < 1 ? string.Format(CultureInfo.InvariantCulture, " alpha {0:F2}", s.alpha) : ""));
        }
        foreach (Renderer r in Object.FindObjectsOfType<Renderer>().Where(r => r.enabled))
            Engine.Print("[screen] object " + r.gameObject.name + " " + r.transform.position + (r.material.color.a < 1 ? " " + r.material.color : ""));
        foreach (string g in GUI.drawn) Engine.Print("[screen] gui " + g);
        foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying))
            Engine.Print("[screen] audio " + a.clip.name + " on " + a.gameObject.name);
    }

    /// <summary>The end of the script: the app quits.</summary>
    public void End() => Engine.Quit();
}
