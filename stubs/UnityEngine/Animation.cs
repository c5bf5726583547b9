// Stand-in for UnityEngine's legacy Animation: clips played by name on layers, their time advanced
// in the player loop, their events sent by name to the object when passed. Nothing is posed or
// blended: weights, blend modes and mixing transforms are only held.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimationBlendMode
    {
        Blend = 0
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public string stringParameter;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public class AnimationState
    {
        internal readonly AnimationClip clip;

        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
        }

        public float speed { get; set; } = 1f;
        public float length { get { return clip.length; } }
        public float weight { get; set; }
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public float time { get; set; }
        public bool enabled { get; set; }

        public void AddMixingTransform(Transform mix)
        {
        }
    }

    public class Animation : Behaviour
    {
        [SerializeField]
        private List<AnimationClip> clips = new List<AnimationClip>();
        private Dictionary<string, AnimationState> states;

        // Made from the clips on first use, so a copy made by Instantiate gets states of its own.
        private Dictionary<string, AnimationState> States
        {
            get { return states ?? (states = clips.ToDictionary(clip => clip.name, clip => new AnimationState(clip))); }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return name != null && States.TryGetValue(name, out state) ? state : null;
            }
        }

        /// <summary>Adds a clip under the given name (for the host).</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip.name != newName)
            {
                clip = new AnimationClip { name = newName, length = clip.length, wrapMode = clip.wrapMode, events = clip.events };
            }
            clips.Add(clip);
            States[newName] = new AnimationState(clip);
        }

        // Stops the other clips on the clip's layer; a clip already playing goes on.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState other in States.Values.Where(other => other != state && other.layer == state.layer))
            {
                Stop(other);
            }
            state.enabled = true;
            return true;
        }

        // No fade: the clip plays at once.
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState state in States.Values)
            {
                Stop(state);
            }
        }

        public void Stop(string name)
        {
            if (this[name] != null)
            {
                Stop(this[name]);
            }
        }

        public void Rewind(string name)
        {
            if (this[name] != null)
            {
                this[name].time = 0f;
            }
        }

        public bool IsPlaying(string name)
        {
            return this[name] != null && this[name].enabled;
        }

        private static void Stop(AnimationState state)
        {
            state.enabled = false;
            state.time = 0f;
        }

        // Events fire once their time is passed; a clip that does not loop stops at its end.
        private void Update()
        {
            foreach (AnimationState state in States.Values.Where(state => state.enabled).ToList())
            {
                if (!state.enabled)
                {
                    continue;
                }
                float from = state.time;
                float to = from + Time.deltaTime * state.speed;
                float length = state.length;
                List<AnimationEvent> due = Events(state, from, to, to >= length);
                if (to < length)
                {
                    state.time = to;
                }
                else if (state.clip.wrapMode == WrapMode.Loop && length > 0f)
                {
                    state.time = to % length;
                    due.AddRange(Events(state, 0f, state.time, false));
                }
                else
                {
                    Stop(state);
                }
                foreach (AnimationEvent animationEvent in due)
                {
                    EngineHost.SendMessage(gameObject, animationEvent.functionName, animationEvent.stringParameter);
                }
            }
        }

        // The events in [from, to), and at the clip's end too when it is reached.
        private static List<AnimationEvent> Events(AnimationState state, float from, float to, bool toEnd)
        {
            return state.clip.events.Where(e => e.time >= from && (e.time < to || (toEnd && e.time <= state.length))).OrderBy(e => e.time).ToList();
        }
    }
}
