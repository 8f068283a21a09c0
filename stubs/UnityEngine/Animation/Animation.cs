// Engine stand-in (UnityEngine): Animator (parameters, speed and the current state per layer kept) and the legacy Animation (states, kept by Instantiate; speed, time); nothing is animated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string fullPath, shortName;
        /// <summary>播放了几遍 (整数部分是遍数).</summary>
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) { return name != null && (name == fullPath || name == shortName); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly HashSet<string> triggers = new HashSet<string>();
        class LayerState { public string fullPath, shortName; public float played, since; }
        readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        float speedField = 1f;

        /// <summary>改速度时把已经播放的部分结算进去.</summary>
        public float speed
        {
            get { return speedField; }
            set { foreach (var l in layers.Values) { l.played = Played(l); l.since = Time.time; } speedField = value; }
        }
        float Played(LayerState l) { return l.played + (Time.time - l.since) * speedField; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        /// <summary>触发器在被状态机消耗之前一直是 true.</summary>
        public bool GetTrigger(string name) { return triggers.Contains(name); }

        /// <summary>切到一个状态 (名字可以带层名: "Base Layer.Run"); 每个状态长 1 秒.</summary>
        public void Play(string stateName, int layer = 0, float normalizedTime = 0f)
        {
            string layerName = layer == 0 ? "Base Layer" : "Layer " + layer;
            int dot = stateName.LastIndexOf('.');
            layers[layer] = new LayerState
            {
                fullPath = dot >= 0 ? stateName : layerName + "." + stateName,
                shortName = dot >= 0 ? stateName.Substring(dot + 1) : stateName,
                played = normalizedTime, since = Time.time
            };
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!layers.TryGetValue(layerIndex, out var l)) return new AnimatorStateInfo { length = 1f };
            // Length is always 1 second here, where Unity gives the length of the playing clip.
            // normalizedTime is the start time plus seconds since Play times speed: 2 s at speed
            // 0.5 from 0 gives 1.0.
            return new AnimatorStateInfo { fullPath = l.fullPath, shortName = l.shortName, normalizedTime = Played(l), length = 1f };
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    [System.Serializable]
    public class AnimationState
    {
        [field: SerializeField] public string name { get; internal set; }
        [field: SerializeField] public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public bool enabled { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    /// <summary>旧式动画组件: 按名字取状态, 遍历得到所有状态; 没有的名字在播放时新建一个状态.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        /// <summary>
        /// Time never advances here, so a state stays playing until Stop or another Play. In Unity
        /// a non-looping state stops when its clip ends.
        /// </summary>
        public bool isPlaying { get { return states.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }
        public void AddClip(AnimationClip clip, string newName) { if (this[newName] == null) states.Add(new AnimationState { name = newName, clip = clip }); }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            var s = this[animation];
            // An unknown name gets a new empty state and returns true, where Unity plays nothing
            // and returns false.
            if (s == null) { AddClip(new AnimationClip { name = animation }, animation); s = this[animation]; }
            foreach (var o in states) o.enabled = false;
            s.enabled = true;
            s.time = 0f;
            return true;
        }
        public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
    }
}
