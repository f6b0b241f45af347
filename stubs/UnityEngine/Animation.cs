// Stand-in for the Unity engine: animator with clips and events, nav agent, audio, mixer and renderers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A clip as the scene gives it: its length and the methods its events call, at points of 0 to 1.</summary>
    public class AnimationClip : Object
    {
        public float length = 1;
        public List<(float at, string method)> events = new List<(float, string)>();
        public AnimationClip(string name, float length, params (float, string)[] events) { this.name = name; this.length = length; this.events.AddRange(events); }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour, Engine.IAdvance
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        AnimationClip current;
        float normalizedTime;

        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            bools[name] = value;
            if (value && !was && clips.Any(c => c.name == name)) Play(name);
        }
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetFloat(string name, float value) => floats[name] = value;

        public void Play(string stateName) => Play(stateName, 0, 0);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            current = clips.FirstOrDefault(c => c.name == stateName);
            this.normalizedTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = normalizedTime };
        public string currentClip => current?.name;

        void Engine.IAdvance.Advance(float dt)
        {
            if (!enabled || current == null || dt <= 0) return;
            float before = normalizedTime;
            normalizedTime += dt / current.length;
            foreach (var (at, method) in current.events.ToList())
                if (before < at && normalizedTime >= at) Engine.SendToObject(gameObject, method);
        }

        internal override void OnCloned()
        {
            bools = new Dictionary<string, bool>(bools);
            floats = new Dictionary<string, float>(floats);
        }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour, Engine.IAdvance
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        float time;
        public bool isPlaying { get; private set; }

        public void Play() { time = 0; isPlaying = clip != null; }
        public void Stop() { isPlaying = false; time = 0; }

        // Sound goes on while time is stopped.
        void Engine.IAdvance.Advance(float dt)
        {
            if (!isPlaying) return;
            time += Time.fixedDeltaTime;
            if (time >= clip.length) { if (loop) time -= clip.length; else Stop(); }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name + " (Instance)"; color = source.color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] _materials = new Material[0];
        bool instanced;

        public Material[] materials { get => _materials; set { _materials = value; instanced = false; } }
        public Material sharedMaterial { get => _materials.FirstOrDefault(); set => materials = new[] { value }; }
        /// <summary>As in Unity, reading it gives this renderer its own copy of the first material.</summary>
        public Material material
        {
            get
            {
                if (_materials.Length == 0) return null;
                if (!instanced) { _materials = (Material[])_materials.Clone(); _materials[0] = new Material(_materials[0]); instanced = true; }
                return _materials[0];
            }
            set => materials = new[] { value };
        }
        internal override void OnCloned() { _materials = (Material[])_materials.Clone(); instanced = false; }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour, Engine.IAdvance
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 destination;
        bool hasDestination;

        public bool SetDestination(Vector3 target) { destination = target; hasDestination = true; return true; }

        /// <summary>Moves straight toward the destination, on the ground plane, until within stoppingDistance.</summary>
        void Engine.IAdvance.Advance(float dt)
        {
            if (!enabled || !hasDestination) return;
            var d = destination - transform.position;
            d.y = 0;
            float dist = d.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) return;
            transform.position += d / dist * Math.Min(speed * dt, dist);
            transform.rotation = Quaternion.LookRotation(d);
        }
    }

    public class NavMeshObstacle : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public AudioMixer(string name, params string[] exposed) { this.name = name; foreach (var p in exposed) parameters[p] = 0; }

        public bool SetFloat(string name, float value)
        {
            if (!parameters.ContainsKey(name)) return false;
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
