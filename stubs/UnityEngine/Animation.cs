// Stand-in for the engine (UnityEngine): animations, particle systems and audio as state holders that
// follow Time; nothing is animated, emitted or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
        public WrapMode wrapMode;
    }

    public sealed class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time, speed = 1f, weight;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    /// <summary>Clips by name; the playing ones advance with Time and stop at their end unless they loop.</summary>
    public sealed class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        AnimationClip defaultClip;

        public AnimationClip clip { get { return defaultClip; } set { defaultClip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); } }

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

        public void AddClip(AnimationClip c, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = c, wrapMode = c.wrapMode });
        }

        public bool isPlaying { get { return states.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public bool Play() { return defaultClip != null && Play(defaultClip.name); }

        /// <summary>
        /// The mode is ignored and every state is stopped, where the engine with StopSameLayer
        /// stops only the states on the same layer.
        /// </summary>
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            Stop();
            s.time = 0f;
            s.weight = 1f;
            s.enabled = true;
            return true;
        }

        /// <summary>
        /// No fade: the animation starts at once at full weight, where the engine blends over
        /// fadeLength.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

        /// <summary>
        /// Plays at once instead of waiting for the others to finish, and gives the named state
        /// itself rather than a queued copy.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers)
        {
            return Play(animation) ? this[animation] : null;
        }

        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }

        void OnEnable() { if (playAutomatically) Play(); }

        void Update()
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                if (s.time >= s.length && (s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default)) s.enabled = false;
            }
        }
    }

    /// <summary>Plays from Play until duration (plus the start delay) has passed, or until Stop when it loops.</summary>
    public sealed class ParticleSystem : Component
    {
        public bool loop = true;
        public float duration = 5f;
        public float startSize = 1f;
        public float startDelay;
        public bool enableEmission = true;
        public bool playOnAwake = true;
        float startTime = float.NegativeInfinity;
        bool playing;

        public bool isPlaying { get { return playing && (loop || Time.time < startTime + startDelay + duration); } }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { playing = true; startTime = Time.time; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { playing = false; }
        public void Clear() { }
        public bool IsAlive() { return isPlaying; }
        public bool IsAlive(bool withChildren) { return isPlaying; }
    }

    public sealed class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>Plays a clip from a start time until its length has passed, or on when it loops.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        float startTime = float.NegativeInfinity;
        bool playing;

        public bool isPlaying { get { return playing && clip != null && (loop || Time.time < startTime + clip.length); } }
        public float time { get { return playing ? Mathf.Max(0f, Time.time - startTime) : 0f; } }
        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay) { playing = true; startTime = Time.time + delay; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Replaces clip, while the engine plays the one-shot without changing clip.
        /// </summary>
        public void PlayOneShot(AudioClip c) { clip = c; Play(); }
    }
}
