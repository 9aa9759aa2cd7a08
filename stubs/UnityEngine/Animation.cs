// Stand-in for Unity's legacy animation (UnityEngine): Animation keeps named AnimationStates made from its clips;
// AnimationClip keeps its length, frame rate and events. Nothing is sampled headless, but time runs: each frame (after
// Update, PlayerLoop) a playing state advances by Time.deltaTime x its speed, sends each event added to its clip
// (AnimationClip.AddEvent) when its time is passed, by SendMessage(functionName, parameter) to the Animation's object
// (the parameter: objectReferenceParameter, else stringParameter, else intParameter; an event past the clip's end fires
// at the end), and at the end stops (Default, Once, Clamp; then a CrossFadeQueued state starts), wraps (Loop,
// PingPong) or holds (ClampForever). isPlaying/IsPlaying report it. A blank model's Animation (no clip ever added to
// it, as art loaded blank has none) makes a 1 s clip for any state name it is asked for, so behaviours keyed on clips
// play and fire their events.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public AnimationClip() { }

        public float length { get; set; }
        public float frameRate { get; set; } = 30f;
        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    public sealed class AnimationState
    {
        internal AnimationState(string name, AnimationClip clip, WrapMode wrapMode)
        {
            this.name = name;
            this.clip = clip;
            this.wrapMode = wrapMode;
        }

        public string name { get; }
        public AnimationClip clip { get; }
        public float length => clip != null ? clip.length : 0f;
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        internal float time;
        internal bool enabled;
        // Counts the starts, so that an event which restarts or stops its own state ends the pass over its events.
        internal int run;
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        const float BlankClipLength = 1f;
        static readonly List<Animation> playing = new List<Animation>();

        List<AnimationState> states = new List<AnimationState>();
        List<AnimationState> queued = new List<AnimationState>();
        bool hasClips;

        public bool playAutomatically { get; set; } = true;
        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip { get; set; }

        /// <summary>Adds a clip under a state name (as a scene gives an Animation its clips).</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            hasClips = true;
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(newName, clip, WrapMode.Default));
            if (this.clip == null) this.clip = clip;
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = states.Find(x => x.name == name);
                if (s == null && !hasClips && name != null)
                {
                    s = new AnimationState(name, new AnimationClip { name = name, length = BlankClipLength }, WrapMode.Default);
                    states.Add(s);
                }
                return s;
            }
        }

        public AnimationClip GetClip(string name) => this[name]?.clip;

        public bool isPlaying => states.Exists(s => s.enabled);
        public bool IsPlaying(string name) => states.Find(s => s.name == name)?.enabled ?? false;

        public bool Play()
        {
            AnimationState s = clip == null ? null : states.Find(x => x.clip == clip);
            return s != null && Start(s);
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            return Start(s);
        }

        bool Start(AnimationState s)
        {
            foreach (AnimationState other in states)
                if (other != s) other.enabled = false;
            queued.Remove(s);
            s.time = 0;
            s.enabled = true;
            s.run++;
            if (!playing.Contains(this)) playing.Add(this);
            return true;
        }

        public void CrossFade(string animation) => Play(animation);

        public AnimationState CrossFadeQueued(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return null;
            if (!isPlaying) Start(s);
            else queued.Add(s);
            return s;
        }

        public void Stop()
        {
            queued.Clear();
            foreach (AnimationState s in states)
            {
                s.enabled = false;
                s.time = 0;
            }
        }

        public void Sample() { }

        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();

        internal override void ResetForClone(GameObject owner)
        {
            base.ResetForClone(owner);
            var copies = new List<AnimationState>();
            foreach (AnimationState s in states)
                copies.Add(new AnimationState(s.name, s.clip, s.wrapMode) { speed = s.speed });
            states = copies;
            queued = new List<AnimationState>();
        }

        /// <summary>Advances every playing state by the frame's time (called by the PlayerLoop after Update).</summary>
        internal static void AdvanceAll(float deltaTime)
        {
            foreach (Animation a in playing.ToArray())
            {
                if (a.destroyed || a.go == null || a.go.destroyed || !a.isPlaying)
                {
                    playing.Remove(a);
                    continue;
                }
                if (!a.enabled || !a.go.activeInHierarchy) continue;
                foreach (AnimationState s in a.states.ToArray())
                    if (s.enabled) a.Advance(s, deltaTime * s.speed);
            }
        }

        void Advance(AnimationState s, float step)
        {
            if (step <= 0f) return;
            int run = s.run;
            float from = s.time, to = from + step, length = s.length;
            bool looping = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong;
            if (looping && length > 0f && to >= length)
            {
                // Fire up to the end, then wrap and fire from the start.
                if (!Fire(s, run, from, length, true)) return;
                s.time = to % length;
                Fire(s, run, -1f, s.time, false);
                return;
            }
            s.time = to;
            bool atEnd = to >= length;
            if (!Fire(s, run, from, atEnd ? length : to, atEnd)) return;
            if (!atEnd) return;
            if (s.wrapMode == WrapMode.ClampForever)
            {
                s.time = length;
                return;
            }
            s.enabled = false;
            s.time = 0;
            if (queued.Count > 0)
            {
                AnimationState next = queued[0];
                queued.RemoveAt(0);
                Start(next);
            }
        }

        // Sends the events whose time is in (from, to] (0 included at a state's start; at the end also those past it). Returns false when an event restarted or stopped the state.
        bool Fire(AnimationState s, int run, float from, float to, bool toEnd)
        {
            if (s.clip == null) return true;
            foreach (AnimationEvent e in s.clip.events.ToArray())
            {
                float t = e.time < 0f ? 0f : e.time;
                bool due = (t > from || (from == 0f && t == 0f)) && (toEnd || t <= to);
                if (!due) continue;
                object value = e.objectReferenceParameter != null ? e.objectReferenceParameter
                    : e.stringParameter != null ? (object)e.stringParameter : e.intParameter;
                go.SendMessage(e.functionName, value);
                if (s.run != run || !s.enabled || destroyed) return false;
            }
            return true;
        }
    }
}
