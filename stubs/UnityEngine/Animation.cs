// Stand-in for Unity: Animation, AnimationClip, AnimationState and AnimationEvent. Nothing moves:
// a clip "plays" for its length in scaled time and sends its events by name on the way, so the
// game's cutscene and event logic runs as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A named call made when play time passes `time` seconds into the clip.</summary>
    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    /// <summary>A clip with a length, a wrap mode and events; it holds no curves.</summary>
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }

        /// <summary>Frames per second, used to turn AddClip's frame numbers into seconds.</summary>
        public float frameRate { get; set; } = 60f;

        public WrapMode wrapMode { get; set; }

        public List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }

    /// <summary>One playable entry of an Animation: a clip, or a frame range of one, under a name.</summary>
    [Serializable]
    public sealed class AnimationState
    {
        public AnimationState()
        {
            speed = 1f;
        }

        public string name { get; set; }
        public float speed { get; set; }
        public float time { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationClip clip { get; internal set; }

        /// <summary>Seconds from the start of the clip to the start of this entry.</summary>
        internal float start;
        internal float duration;
        internal bool fresh;
        internal bool queued;

        public float length { get { return duration; } }
    }

    /// <summary>A table of named clips. Playing one runs it for its length (scaled by Time and the
    /// state's speed); isPlaying is true meanwhile, and each event of the clip is sent to this
    /// object by name when play time passes it.</summary>
    public sealed class Animation : Behaviour
    {
        private List<AnimationState> states = new List<AnimationState>();
        private List<AnimationState> queue = new List<AnimationState>();
        private AnimationClip defaultClip;
        private bool autoPlayDone;

        public bool playAutomatically { get; set; } = true;

        /// <summary>The default clip; setting it also adds it to the table under its own name.</summary>
        public AnimationClip clip
        {
            get { return defaultClip; }
            set
            {
                defaultClip = value;
                if (value != null && Find(value.name) == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public AnimationState this[string name] { get { return Find(name); } }

        public bool isPlaying { get { return states.Any(s => s.enabled) || queue.Count > 0; } }

        public bool IsPlaying(string name)
        {
            return states.Any(s => s.enabled && s.name == name) || queue.Any(s => s.name == name);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = Find(name);
            return s != null ? s.clip : null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
            {
                return;
            }
            Add(clip, newName, 0f, clip.length);
        }

        /// <summary>Adds frames firstFrame..lastFrame of the clip (at the clip's frame rate) as its own entry.</summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame)
        {
            if (clip == null)
            {
                return;
            }
            float rate = clip.frameRate > 0f ? clip.frameRate : 60f;
            float from = Mathf.Clamp(firstFrame / rate, 0f, clip.length);
            float to = Mathf.Clamp(lastFrame / rate, from, clip.length);
            Add(clip, newName, from, to - from);
        }

        public void RemoveClip(string clipName)
        {
            states.RemoveAll(s => s.name == clipName);
        }

        /// <summary>Plays the named entry from its start and stops the others; false when there is no such entry.</summary>
        public bool Play(string animation)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                return false;
            }
            queue.Clear();
            foreach (AnimationState other in states)
            {
                if (other != s)
                {
                    StopState(other);
                }
            }
            Begin(s);
            return true;
        }

        /// <summary>Plays the default clip; false when there is none.</summary>
        public bool Play()
        {
            return defaultClip != null && Play(defaultClip.name);
        }

        /// <summary>Switches to the named entry; nothing is blended, so the others stop at once. An
        /// entry already playing goes on from where it is.</summary>
        public void CrossFade(string animation, float fadeLength)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                return;
            }
            queue.Clear();
            foreach (AnimationState other in states)
            {
                if (other != s)
                {
                    StopState(other);
                }
            }
            if (!s.enabled)
            {
                Begin(s);
            }
        }

        public void CrossFade(string animation)
        {
            CrossFade(animation, 0.3f);
        }

        /// <summary>Plays a copy of the named entry once the ones playing now have ended; null when
        /// there is no such entry.</summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                return null;
            }
            AnimationState copy = new AnimationState
            {
                name = s.name,
                speed = s.speed,
                wrapMode = s.wrapMode,
                clip = s.clip,
                start = s.start,
                duration = s.duration,
                queued = true
            };
            if (states.Any(x => x.enabled) || queue.Count > 0)
            {
                queue.Add(copy);
            }
            else
            {
                states.Add(copy);
                Begin(copy);
            }
            return copy;
        }

        public AnimationState CrossFadeQueued(string animation)
        {
            return CrossFadeQueued(animation, 0.3f);
        }

        public void Stop()
        {
            queue.Clear();
            foreach (AnimationState s in states)
            {
                StopState(s);
            }
            states.RemoveAll(s => s.queued);
        }

        public void Stop(string name)
        {
            foreach (AnimationState s in states)
            {
                if (s.name == name)
                {
                    StopState(s);
                }
            }
        }

        private void Update()
        {
            if (!autoPlayDone)
            {
                autoPlayDone = true;
                if (playAutomatically && defaultClip != null && !isPlaying)
                {
                    Play(defaultClip.name);
                }
            }
            float dt = Time.deltaTime;
            foreach (AnimationState s in states.ToArray())
            {
                if (s.enabled && !destroyed)
                {
                    Advance(s, dt * s.speed);
                }
            }
            states.RemoveAll(s => s.queued && !s.enabled);
            if (queue.Count > 0 && !states.Any(s => s.enabled))
            {
                AnimationState next = queue[0];
                queue.RemoveAt(0);
                states.Add(next);
                Begin(next);
            }
        }

        private void Advance(AnimationState s, float step)
        {
            float from = s.time;
            float to = from + step;
            bool inclusiveStart = s.fresh;
            s.fresh = false;
            WrapMode mode = s.wrapMode == WrapMode.Default && s.clip != null ? s.clip.wrapMode : s.wrapMode;
            bool loops = mode == WrapMode.Loop || mode == WrapMode.PingPong;
            if (to < s.duration || (loops && s.duration <= 0f))
            {
                s.time = to;
                Fire(s, from, to, inclusiveStart);
                return;
            }
            if (loops)
            {
                // Events up to the end of this pass, then from the start of the next ones.
                Fire(s, from, s.duration, inclusiveStart);
                float rest = to - s.duration;
                while (rest >= s.duration && s.enabled)
                {
                    Fire(s, 0f, s.duration, true);
                    rest -= s.duration;
                }
                s.time = rest;
                if (s.enabled)
                {
                    Fire(s, 0f, rest, true);
                }
                return;
            }
            s.time = s.duration;
            Fire(s, from, s.duration, inclusiveStart);
            if (mode != WrapMode.ClampForever && s.time >= s.duration)
            {
                StopState(s);
            }
        }

        /// <summary>Sends the events of the state's range whose time lies in (from, to], or [from, to]
        /// when inclusiveStart.</summary>
        private void Fire(AnimationState s, float from, float to, bool inclusiveStart)
        {
            if (s.clip == null)
            {
                return;
            }
            foreach (AnimationEvent e in s.clip.events.ToArray())
            {
                float t = e.time - s.start;
                if (t < 0f || t > s.duration)
                {
                    continue;
                }
                bool after = inclusiveStart ? t >= from : t > from;
                if (after && t <= to && !destroyed && gameObject != null)
                {
                    Send(e);
                }
            }
        }

        /// <summary>Sends the event to this object by name, with the parameter that the receiving
        /// method takes (float, int, string, object reference or the event itself).</summary>
        private void Send(AnimationEvent e)
        {
            if (string.IsNullOrEmpty(e.functionName))
            {
                return;
            }
            object arg = null;
            foreach (Behaviour b in gameObject.GetComponents<Behaviour>())
            {
                MethodInfo m = Engine.FindMethod(b.GetType(), e.functionName);
                if (m == null)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1)
                {
                    Type p = ps[0].ParameterType;
                    if (p == typeof(float)) arg = e.floatParameter;
                    else if (p == typeof(int)) arg = e.intParameter;
                    else if (p == typeof(string)) arg = e.stringParameter;
                    else if (p == typeof(AnimationEvent)) arg = e;
                    else if (typeof(Object).IsAssignableFrom(p)) arg = e.objectReferenceParameter;
                }
                break;
            }
            gameObject.SendMessage(e.functionName, arg);
        }

        private void Add(AnimationClip clip, string name, float start, float duration)
        {
            states.RemoveAll(s => s.name == name && !s.queued);
            states.Add(new AnimationState
            {
                name = name,
                clip = clip,
                wrapMode = clip.wrapMode,
                start = start,
                duration = duration
            });
        }

        private AnimationState Find(string name)
        {
            return states.FirstOrDefault(s => s.name == name && !s.queued);
        }

        private static void Begin(AnimationState s)
        {
            s.time = 0f;
            s.enabled = true;
            s.fresh = true;
        }

        private static void StopState(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
            s.fresh = false;
        }
    }
}
