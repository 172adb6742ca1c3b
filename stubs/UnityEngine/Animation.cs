// Stand-in for the engine's legacy animation: named clips with lengths, wrap modes and events;
// Play, CrossFade (no blending), CrossFadeQueued; negative speed plays backwards.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Once) { this.name = name; this.length = length; this.wrapMode = wrapMode; }
        public void AddEvent(AnimationEvent e) => events.Add(e);
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float time;
        public float speed = 1f;
        public WrapMode wrapMode;
        internal bool playing;
        public float length => clip.length;
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
    }

    public class Animation : Behaviour
    {
        internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly List<string> queued = new List<string>();
        public AnimationClip clip;
        public bool playAutomatically = true;

        public void AddClip(AnimationClip c, string newName)
        {
            states[newName] = new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode };
        }

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name)
        {
            queued.Clear();
            return Start(name);
        }

        /// <summary>Plays the state alone, keeping the queue.</summary>
        bool Start(string name)
        {
            AnimationState s = this[name];
            if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState o in states.Values) if (o != s) { o.playing = false; o.time = 0; }
            s.playing = true;
            return true;
        }
        public void CrossFade(string name) => Play(name);
        public void CrossFadeQueued(string name)
        {
            if (isPlaying) queued.Add(name);
            else Play(name);
        }
        public void Stop()
        {
            foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0; }
            queued.Clear();
        }
        public bool IsPlaying(string name) => this[name]?.playing == true;
        public bool isPlaying => states.Values.Any(s => s.playing);

        internal override Component Clone()
        {
            Animation a = (Animation)base.Clone();
            a.states = states.ToDictionary(p => p.Key, p => new AnimationState { clip = p.Value.clip, name = p.Value.name, speed = p.Value.speed, wrapMode = p.Value.wrapMode });
            return a;
        }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.Values.ToArray())
            {
                if (!s.playing) continue;
                float from = s.time, to = s.time + dt * s.speed;
                // PingPong is handled as Loop here: the time wraps back to the start. Unity plays
                // a PingPong state forwards and then backwards in turn.
                bool loop = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong;
                // ClampForever is handled like Once here: the state stops and rewinds when it
                // reaches the end. Unity keeps a ClampForever state playing on its last frame.
                bool ends = !loop && (s.speed >= 0 ? to >= s.length : to <= 0);
                if (ends) to = s.speed >= 0 ? s.length : 0;
                s.time = to;
                Fire(s, from, to, ends);
                if (loop && s.length > 0 && to >= s.length)
                {
                    s.time = to % s.length;
                    Fire(s, 0, s.time, false);
                }
                if (ends && s.playing && s.time == to)
                {
                    s.playing = false; s.time = 0;
                    if (queued.Count > 0 && !isPlaying)
                    {
                        string next = queued[0];
                        queued.RemoveAt(0);
                        Start(next);
                    }
                }
            }
        }

        void Fire(AnimationState s, float from, float to, bool inclusive)
        {
            float lo = System.Math.Min(from, to), hi = System.Math.Max(from, to);
            foreach (AnimationEvent e in s.clip.events.ToArray())
                if (e.time >= lo && (e.time < hi || (inclusive && e.time <= hi)) && !(from == to))
                    gameObject.SendMessage(e.functionName);
        }
    }
}
