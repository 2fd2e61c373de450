// Stand-in for UnityEngine.Animator, RuntimeAnimatorController and AnimationClip. No pose is applied:
// the animator keeps its parameters and one current state per the last Play or SetTrigger (a trigger
// plays the state of the same name). The state's time runs with Time.time times speed; its length is
// that of the controller's clip of the same name, else 0, and a state of length 0 counts as played
// through (normalizedTime 1) once any time has passed. Rebind clears the parameters and returns to
// the controller's first clip. There are no transitions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; internal set; } = Array.Empty<AnimationClip>();
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }

        public bool IsName(string name) => name == this.name || name == "Base Layer." + this.name;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;

        private readonly Dictionary<string, object> _parameters = new();
        private static readonly Dictionary<int, string> s_names = new();
        private string _state = "";
        private float _startNormalized;
        private float _since;
        private float _speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }

        public float speed
        {
            get => _speed;
            set
            {
                Restart(_state, CurrentNormalized());
                _speed = value;
            }
        }

        public static int StringToHash(string name)
        {
            // FNV-1a: stable between runs, as Unity's hashes are.
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            int hash = (int)h;
            s_names[hash] = name;
            return hash;
        }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) =>
            Restart(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (s_names.TryGetValue(stateNameHash, out var n)) Play(n.StartsWith("Base Layer.") ? n["Base Layer.".Length..] : n, layer, normalizedTime);
        }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
            Restart(name, 0f);
        }

        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && v is true;

        /// <summary>Applies the current state now; deltaTime also advances it.</summary>
        public void Update(float deltaTime) => _since -= deltaTime;

        public void Rebind()
        {
            _parameters.Clear();
            Restart(m_Controller != null && m_Controller.animationClips.Length > 0 ? m_Controller.animationClips[0]?.name ?? "" : "", 0f);
        }

        public bool IsInTransition(int layerIndex) => false;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new()
        {
            name = _state,
            fullPathHash = StringToHash("Base Layer." + _state),
            shortNameHash = StringToHash(_state),
            normalizedTime = CurrentNormalized(),
            length = Length(),
            speed = _speed
        };

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var clip = Clip();
            return clip == null ? Array.Empty<AnimatorClipInfo>() : new[] { new AnimatorClipInfo { clip = clip, weight = 1f } };
        }

        private void Restart(string state, float normalizedTime)
        {
            _state = state ?? "";
            _startNormalized = normalizedTime;
            _since = Time.time;
        }

        private AnimationClip Clip() => m_Controller?.animationClips.FirstOrDefault(c => c != null && c.name == _state);

        private float Length() => Clip()?.length ?? 0f;

        private float CurrentNormalized()
        {
            float elapsed = (Time.time - _since) * _speed;
            float length = Length();
            if (length > 0f) return _startNormalized + elapsed / length;
            return elapsed > 0f ? Math.Max(_startNormalized, 1f) : _startNormalized;
        }
    }
}
