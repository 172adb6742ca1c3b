// Stand-in for the rest of the engine API the game calls: audio, renderers, input, screen, time,
// PlayerPrefs, Application, Debug, Resources, quality settings, textures, GUI, WWW and asset
// bundles, and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool playOnAwake = true;
        bool playing;
        float elapsed;
        public bool isPlaying => playing && clip != null && (loop || elapsed < clip.length);
        public void Play() { playing = true; elapsed = 0; }
        public void Stop() { playing = false; }
        internal void Advance(float dt) { if (playing) elapsed += dt; }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        internal override Component Clone()
        {
            Renderer r = (Renderer)base.Clone();
            r.material = new Material { color = material.color };
            return r;
        }
    }

    public class MeshRenderer : Renderer { }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static bool down, up;
        static KeyCode key;
        public static Vector3 mousePosition;
        internal static void Clear() { down = up = false; key = KeyCode.None; }
        /// <summary>Set by the Player for the coming frame.</summary>
        public static void Touch(Vector3 position, bool press)
        {
            mousePosition = position;
            if (press) down = true; else up = true;
        }
        public static void Key(KeyCode k) { key = k; }
        /// <summary>
        /// Only the button name "Fire1" is known; any other name gives false, whereas Unity throws
        /// for a button that is not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string button) => button == "Fire1" && down;
        public static bool GetButtonUp(string button) => button == "Fire1" && up;
        public static bool GetKeyDown(KeyCode k) => key == k;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 and never follows a real window.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Time
    {
        public static float time, deltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
        internal static void Reset() { time = deltaTime = 0; timeScale = 1; frameCount = 0; }
        internal static void Advance() { frameCount++; deltaTime = Engine.FrameTime * timeScale; time += deltaTime; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        internal static void Load()
        {
            ints = new Dictionary<string, int>();
            if (!System.IO.File.Exists(File)) return;
            foreach (string line in System.IO.File.ReadAllLines(File))
            {
                string[] kv = line.Split('\t');
                if (kv.Length == 2 && int.TryParse(kv[1], out int v)) ints[kv[0]] = v;
            }
        }
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) { ints[key] = value; }
        /// <summary>
        /// Values reach the file only when Save is called, whereas Unity also writes them when the
        /// application quits; this stub also holds only integers.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, ints.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The folder named by GAME_DATA, else one under the temp folder.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("GAME_DATA") is string d && d != "" ? d : Path.Combine(Path.GetTempPath(), "game-data");
        public static void LoadLevel(string name) => Engine.RequestLoad(name, false);
        public static void LoadLevelAdditive(string name) => Engine.RequestLoad(name, true);
        /// <summary>
        /// The URL is only printed, not opened.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("[url] " + url);
    }

    public static class Debug
    {
        /// <summary>False: a release build, as users have it.</summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Engine.Print("[warning] " + message);
        public static void LogError(object message) => Engine.Print("[error] " + message);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Text resources from the Resources folder beside the program.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string baseName = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string f in new[] { baseName, baseName + ".txt", baseName + ".bytes" })
                if (File.Exists(f) && systemTypeInstance == typeof(TextAsset))
                    return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) };
            return null;
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        byte[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new byte[width * height * 3]; }
        public Texture2D(string name, int width, int height) : this(width, height) { this.name = name; }
        /// <summary>The screen is blank (black) in the stand-in; the pixels read are those.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { Array.Clear(pixels, 0, pixels.Length); }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            BE(ihdr, 0, (uint)width); BE(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(pixels, (height - 1 - y) * width * 3, width * 3); }
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BE(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BE(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8); s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] c = new byte[4];
            BE(c, 0, ~crc);
            s.Write(c, 0, 4);
        }
    }

    public static class GUI
    {
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<string> drawn = new List<string>();
        public static void DrawTexture(Rect position, Texture image) => drawn.Add("texture " + (image == null ? "none" : image.name) + " " + position);
        public static void Label(Rect position, string text) => drawn.Add("label \"" + text + "\" " + position);
    }

    public class AssetBundle : Object
    {
        public string path;
    }

    /// <summary>file: URLs only. LoadFromCacheOrDownload keeps one copy per version in a cache folder
    /// under persistentDataPath; with no network, an uncached fetch fails.</summary>
    public class WWW
    {
        public string url;
        public string error;
        public AssetBundle assetBundle;
        int readyFrame;
        /// <summary>
        /// A fetch always completes on the frame after it starts, whatever the file size, and a
        /// cached copy is used even when the network is marked as unreachable.
        /// </summary>
        public bool isDone => Time.frameCount >= readyFrame;

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            WWW w = new WWW { url = url, readyFrame = Time.frameCount + 1 };
            string cached = Path.Combine(Application.persistentDataPath, "cache", version.ToString(), Path.GetFileName(url));
            string source = url.StartsWith("file://") ? url.Substring(7) : url;
            if (!File.Exists(cached))
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                    w.error = "Cannot connect to destination host " + url;
                else if (!url.StartsWith("file://") || !File.Exists(source))
                    w.error = "404 Not Found " + url;
                else
                {
                    Engine.Print("[www] download " + url);
                    Directory.CreateDirectory(Path.GetDirectoryName(cached));
                    File.Copy(source, cached, true);
                }
            }
            if (w.error == null) w.assetBundle = new AssetBundle { name = Path.GetFileName(url), path = cached };
            return w;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
