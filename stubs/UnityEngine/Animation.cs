// Stand-in for UnityEngine's legacy Animation (engine stand-in; written from the game's callers): named clips with
// lengths and events; playing, queueing and cross-fading on scaled time; an event calls its method by name on the
// GameObject when its time is passed. As in Unity, AnimationClip.events hands out copies.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueueMode { CompleteOthers, PlayNow }
    public enum PlayMode { StopSameLayer, StopAll }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        public float length;
        public WrapMode wrapMode;
        public AnimationEvent[] events
        {
            get { return eventList.Select(e => e.Copy()).ToArray(); }
            set { eventList.Clear(); eventList.AddRange(value.Select(e => e.Copy())); }
        }
        public void AddEvent(AnimationEvent e) { eventList.Add(e.Copy()); }
        internal IEnumerable<AnimationEvent> Live { get { return eventList.ToArray(); } }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float time;
        public float speed = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip.length; } }
        public float normalizedTime { get { return clip.length > 0f ? time / clip.length : 1f; } set { time = value * clip.length; } }
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        List<string> queue = new List<string>();
        AnimationState current;
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
        public int GetClipCount() { return states.Count; }

        public void AddClip(AnimationClip newClip, string name)
        {
            states[name] = new AnimationState { clip = newClip, name = name, wrapMode = newClip.wrapMode };
            if (clip == null) clip = newClip;
        }

        public bool isPlaying { get { return current != null; } }
        public bool IsPlaying(string name) { return current != null && current.name == name; }

        public bool Play() { return clip != null && Play(states.Values.First(s => s.clip == clip).name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        /// <summary>
        /// Both overloads ignore mode, and this stub has no layers, so any Play stops whatever was
        /// playing; in Unity, StopSameLayer leaves states on other layers running.
        /// </summary>
        public bool Play(string name, PlayMode mode)
        {
            AnimationState s = this[name];
            if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            queue.Clear();
            Start(s);
            return true;
        }

        public AnimationState PlayQueued(string name) { return PlayQueued(name, QueueMode.CompleteOthers); }
        public AnimationState PlayQueued(string name, QueueMode mode)
        {
            AnimationState s = this[name];
            if (s == null) return null;
            if (current == null || mode == QueueMode.PlayNow) Start(s);
            else queue.Add(name);
            return s;
        }

        /// <summary>
        /// This stub plays the clip at once with no blend, and both overloads ignore fadeLength;
        /// Unity fades weights over the fade time instead.
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { if (current != null) current.enabled = false; current = null; queue.Clear(); }
        public void Stop(string name) { if (IsPlaying(name)) Stop(); }

        void Start(AnimationState s)
        {
            if (current != null) current.enabled = false;
            current = s;
            s.time = 0f;
            s.enabled = true;
            Fire(s, -1f, 0f);
        }

        void Fire(AnimationState s, float from, float to)
        {
            foreach (AnimationEvent e in s.clip.Live)
                if (e.time > from && e.time <= to)
                {
                    // The argument is picked by which field is set (object reference, then a
                    // non-null string, then a non-zero float, else the int), not by the receiver's
                    // parameter type as in Unity, so a float method can be handed a string.
                    object arg = e.objectReferenceParameter ?? (e.stringParameter != null ? e.stringParameter
                        : e.floatParameter != 0f ? e.floatParameter : (object)e.intParameter);
                    bool found = false;
                    foreach (Component c in gameObject.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed)
                        {
                            System.Reflection.MethodInfo m = Engine.FindMethod(mb.GetType(), e.functionName, 1);
                            if (m == null) continue;
                            found = true;
                            object p = m.GetParameters().Length == 0 ? null
                                : m.GetParameters()[0].ParameterType == typeof(AnimationEvent) ? e : arg;
                            Engine.Call(mb, e.functionName, p == null ? new object[0] : new[] { p });
                        }
                    if (!found) Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver!");
                    if (current != s) return;
                }
        }

        internal void Advance(float dt)
        {
            if (current == null || !enabled) return;
            AnimationState s = current;
            float before = s.time;
            s.time += dt * s.speed;
            // Only Loop wraps here; PingPong and ClampForever run once and end like Once, unlike
            // Unity, which plays PingPong back and forth and holds ClampForever at its last frame.
            bool loop = (s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode) == WrapMode.Loop;
            float len = s.clip.length;
            if (loop && len > 0f && s.time >= len)
            {
                Fire(s, before, len);
                if (current != s) return;
                s.time -= len;
                Fire(s, -1f, s.time);
                return;
            }
            Fire(s, before, s.time);
            if (current != s || s.time < len) return;
            s.enabled = false;
            current = null;
            if (queue.Count > 0) { string next = queue[0]; queue.RemoveAt(0); Start(this[next]); }
        }

        internal override Object ShallowCopy()
        {
            Animation a = (Animation)base.ShallowCopy();
            a.states = states.ToDictionary(p => p.Key, p => new AnimationState { clip = p.Value.clip, name = p.Key, wrapMode = p.Value.wrapMode });
            a.queue = new List<string>();
            a.current = null;
            return a;
        }
    }
}
