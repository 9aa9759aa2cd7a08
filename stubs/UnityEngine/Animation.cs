// Stand-in for Unity's legacy animation (UnityEngine): Animation keeps named AnimationStates made from its clips and
// remembers which are playing; AnimationClip keeps its length, frame rate and events. Headless nothing is sampled:
// a state plays until Stop, and without clips GetClip returns null and Play returns false.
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
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public bool playAutomatically { get; set; } = true;
        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip { get; set; }

        /// <summary>Adds a clip under a state name (as a scene gives an Animation its clips).</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(newName, clip, WrapMode.Default));
            if (this.clip == null) this.clip = clip;
        }

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public AnimationClip GetClip(string name) => this[name]?.clip;

        public bool isPlaying => states.Exists(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;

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
            s.time = 0;
            s.enabled = true;
            return true;
        }

        public void CrossFade(string animation) => Play(animation);

        public AnimationState CrossFadeQueued(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return null;
            if (!isPlaying) Start(s);
            return s;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.enabled = false;
                s.time = 0;
            }
        }

        public void Sample() { }

        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
    }
}
