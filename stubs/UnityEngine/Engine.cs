// Stand-in for the engine's player loop: the frame, messages found by reflection, coroutines,
// scene loading through builders that stubs/Player registers, destroys and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool building, buildingAssets;
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> pendingDestroy = new List<Object>();
        static string pendingLevel;
        static bool pendingAdditive;

        /// <summary>The scenes as the build lists them, each made by its builder.</summary>
        public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
        public static readonly List<string> LoadedScenes = new List<string>();
        /// <summary>Every line printed, for the Player's checks and the tests.</summary>
        public static readonly List<string> Log = new List<string>();
        public static bool Echo = true;

        public static void Print(string line)
        {
            Log.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        public static void Reset(int seed = 1)
        {
            foreach (GameObject g in SceneObjects()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); pendingDestroy.Clear(); LoadedScenes.Clear(); Log.Clear();
            pendingLevel = null; building = buildingAssets = false;
            Time.Reset(); Input.Clear(); Random.Reset(seed); PlayerPrefs.Load(); GUI.drawn.Clear(); Physics.Reset();
            QualitySettings.antiAliasing = 0;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToArray();
        static IEnumerable<Component> Live() => SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).Where(c => !c.destroyed);

        /// <summary>Makes prefabs: objects kept out of the scene until Instantiate clones them.</summary>
        public static GameObject Asset(Func<GameObject> make)
        {
            buildingAssets = true;
            try { return make(); } finally { buildingAssets = false; }
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(Component) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        public static bool Send(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            object[] pass = m.GetParameters().Length == 0 ? null : args;
            try
            {
                object r = m.Invoke(c, pass);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Print("[exception] " + c.GetType().Name + "." + name + ": " + ex.InnerException); }
            return true;
        }

        public static void Broadcast(string name, params object[] args)
        {
            foreach (Component c in Live()) if (c is MonoBehaviour) Send(c, name, args);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            // Awake is followed by no OnEnable here. Unity sends OnEnable right after Awake to an
            // enabled script on an active object.
            if (c is MonoBehaviour) Send(c, "Awake");
            if (c is AudioSource a && a.playOnAwake && a.clip != null) a.Play();
            if (c is Animation an && an.playAutomatically && an.clip != null) an.Play();
        }

        internal static void Activated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken) Awake(c);
                else if (c is Animation an && an.playAutomatically && an.clip != null) an.Play();
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            try
            {
                if (co.routine.MoveNext())
                {
                    co.waitFor = co.routine.Current;
                    if (co.waitFor is WaitForSeconds w) w.until = Time.time + w.seconds;
                }
                else co.done = true;
            }
            catch (Exception ex) { co.done = true; Print("[exception] coroutine of " + co.owner.GetType().Name + ": " + ex); }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.waitFor)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds w: return !endOfFrame && Time.frameCount > co.lastFrame && Time.time >= w.until - 1e-5f;
                case Coroutine inner: return inner.done;
                case WWW www: return www.isDone;
                default: return !endOfFrame && Time.frameCount > co.lastFrame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                // A coroutine ends here only when its owner is destroyed. Unity also stops a
                // script's coroutines when its GameObject is deactivated.
                if (!co.owner) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- the frame ----
        /// <summary>One frame: input (set before), Start, Update, coroutines, Start of what they made,
        /// physics, animation and audio time, OnGUI, end-of-frame coroutines, destroys, then a pending
        /// level load.</summary>
        public static void Frame()
        {
            Time.Advance();
            StartPending();
            // Frame sends Update and no LateUpdate. Unity sends LateUpdate to every enabled script
            // after all Updates.
            foreach (Component c in Live())
                if (c is MonoBehaviour mb && mb.enabled && mb.started && !mb.destroyed) Send(mb, "Update");
            RunCoroutines(false);
            StartPending();
            // Physics is stepped once per frame, after Update and the coroutines. Unity runs its
            // physics before Update, on its own fixed timestep.
            Physics.Step();
            foreach (Component c in Live())
            {
                if (c is Animation an) an.Advance(Time.deltaTime);
                else if (c is AudioSource au) au.Advance(Time.deltaTime);
            }
            GUI.drawn.Clear();
            // OnGUI is sent once per frame here. Unity can call it several times a frame, once for
            // each GUI event such as layout, repaint and input.
            foreach (Component c in Live())
                if (c is MonoBehaviour mb && mb.enabled && mb.started) Send(mb, "OnGUI");
            RunCoroutines(true);
            FlushDestroys();
            Input.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel; pendingLevel = null;
                LoadNow(level, pendingAdditive);
            }
        }

        /// <summary>Start for every enabled script that has not had it yet.</summary>
        static void StartPending()
        {
            foreach (Component c in Live())
                if (c is MonoBehaviour mb && mb.enabled && !mb.started) { mb.started = true; Send(mb, "Start"); }
        }

        internal static void RequestLoad(string level, bool additive)
        {
            pendingLevel = level; pendingAdditive = additive;
        }

        /// <summary>Loads a scene at once: outside a frame, as the player's first scene and the tests
        /// do, or at a frame's end.</summary>
        public static void LoadNow(string level, bool additive = false)
        {
            int index = Scenes.FindIndex(s => s.Key == level);
            if (index < 0) { Print("[error] Level '" + level + "' is not in the build"); return; }
            if (!additive)
            {
                foreach (GameObject g in SceneObjects())
                    if (g.transform.parent == null && !g.kept) Destroy(g);
                FlushDestroys();
                LoadedScenes.Clear();
            }
            LoadedScenes.Add(level);
            int before = objects.Count;
            building = true;
            try { Scenes[index].Value(); } finally { building = false; }
            foreach (GameObject g in objects.Skip(before).ToArray())
                if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Awake(c);
            Broadcast("OnLevelWasLoaded", index);
        }

        // ---- objects ----
        internal static void Destroy(Object obj)
        {
            if (Object.Alive(obj) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go)
            {
                foreach (Transform t in go.transform.Descendants().Reverse().ToArray())
                {
                    foreach (Component c in t.gameObject.components.ToArray())
                    {
                        // Only OnDestroy is sent here. Unity first sends OnDisable to an enabled
                        // script on an active object.
                        if (c is MonoBehaviour && c.awoken) Send(c, "OnDestroy");
                        c.destroyed = true;
                    }
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour && c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        /// <summary>Clones an object with its children and components; fields are copied, and
        /// references into the original point at the clone.</summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Object copy in map.Values.ToArray())
                if (copy is Component c && !(c is Transform)) Remap(c, map);
            if (!building)
                foreach (Transform t in clone.transform.Descendants())
                    if (t.gameObject.activeInHierarchy) foreach (Component c in t.gameObject.components.ToArray()) Awake(c);
            return clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            bool assets = buildingAssets;
            buildingAssets = false;
            GameObject dst = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
            buildingAssets = assets;
            map[src] = dst; map[src.transform] = dst.transform;
            if (parent != null) dst.transform.parent = parent;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = c.Clone();
                copy.awoken = copy.started = false;
                dst.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, dst.transform, map);
            return dst;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object to)) f.SetValue(c, to);
                    else if (v is Object[] arr && arr.Any(x => x != null && map.ContainsKey(x)))
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < arr.Length; i++)
                            if (arr[i] != null && map.TryGetValue(arr[i], out Object m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal bool done;
        internal int lastFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
