// Stand-in for UnityEngine.Playables (PlayableDirector, PlayableAsset) and UnityEngine.Timeline
// (TimelineAsset, TrackAsset, AudioTrack, SignalAsset, SignalReceiver). No track is evaluated and no
// signal is emitted: a director only keeps its state and time. While playing, its time runs with the
// frame loop's scaled time; at the asset's duration (a timeline's fixed duration, default 0) it holds
// (Hold, the default) or starts over (Loop). With playOnAwake it plays when enabled; being disabled
// stops it. A SignalReceiver keeps its reactions per signal asset.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Playables;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    /// <summary>
    /// Unity's DirectorWrapMode also has None, which stops the director at the end. Only Hold and
    /// Loop are defined here.
    /// </summary>
    public enum DirectorWrapMode { Hold, Loop }

    public abstract class PlayableAsset : ScriptableObject
    {
        /// <summary>
        /// Any asset that does not override this gives 0 here. Unity's default is
        /// PlayableBinding.DefaultDuration, which is infinite.
        /// </summary>
        public virtual double duration => 0;
    }

    public class PlayableDirector : Behaviour
    {
        [SerializeField] private PlayableAsset m_PlayableAsset;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private DirectorWrapMode m_WrapMode = DirectorWrapMode.Hold;

        private readonly Dictionary<Object, Object> _bindings = new();
        private bool _ticking;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get => m_PlayableAsset; set => m_PlayableAsset = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public PlayState state { get; private set; }
        public double time { get; set; }
        public double duration => m_PlayableAsset != null ? m_PlayableAsset.duration : 0;

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            state = PlayState.Playing;
            Tick(true);
            played?.Invoke(this);
        }

        public void Pause()
        {
            if (state != PlayState.Playing) return;
            state = PlayState.Paused;
            Tick(false);
            paused?.Invoke(this);
        }

        public void Stop()
        {
            bool wasPlaying = state == PlayState.Playing;
            state = PlayState.Paused;
            time = 0;
            Tick(false);
            if (wasPlaying) stopped?.Invoke(this);
        }

        public void SetGenericBinding(Object key, Object value) => _bindings[key] = value;

        private void OnEnable()
        {
            if (playOnAwake) Play();
        }

        private void OnDisable() => Stop();

        private void Tick(bool on)
        {
            if (on == _ticking) return;
            _ticking = on;
            if (on) EngineLoop.onUpdate += Advance;
            else EngineLoop.onUpdate -= Advance;
        }

        private void Advance()
        {
            if (destroyed || state != PlayState.Playing) { Tick(false); return; }
            time += Time.deltaTime;
            if (time < duration) return;
            switch (m_WrapMode)
            {
                case DirectorWrapMode.Hold: time = duration; break;
                case DirectorWrapMode.Loop: time = duration > 0 ? time % duration : 0; break;
                default: Stop(); break;
            }
        }
    }
}

namespace UnityEngine.Timeline
{
    public class TrackAsset : PlayableAsset { }

    public class AudioTrack : TrackAsset { }

    public class TimelineAsset : PlayableAsset
    {
        [SerializeField] private double m_FixedDuration;
        [SerializeField] private List<TrackAsset> m_Tracks = new();

        /// <summary>
        /// This is always the fixed duration here. By default, Unity's timeline takes its duration
        /// from the end of its last clip.
        /// </summary>
        public override double duration => m_FixedDuration;

        public IEnumerable<TrackAsset> GetOutputTracks() => m_Tracks;
    }

    public class SignalAsset : ScriptableObject { }

    public class SignalReceiver : MonoBehaviour
    {
        private readonly List<(SignalAsset asset, UnityEvent reaction)> _reactions = new();

        public void AddReaction(SignalAsset asset, UnityEvent reaction)
        {
            if (asset is null) throw new ArgumentNullException(nameof(asset));
            if (_reactions.Exists(r => r.asset == asset)) throw new ArgumentException("SignalAsset already used.");
            _reactions.Add((asset, reaction));
        }
    }
}
