// Stand-in for Unity's audio: AudioSource, AudioClip (UnityEngine) and AudioMixer (UnityEngine.Audio).
// State only, no sound: a source is playing from Play until Stop, Pause or being disabled (a clip
// never ends by itself); a mixer keeps the values set on its parameters; a clip's data loads at once.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public class AudioClip : Object
    {
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Unloaded;

        public bool LoadAudioData()
        {
            loadState = AudioDataLoadState.Loaded;
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;

        private bool _playing, _paused;

        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool isPlaying => _playing;

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            _playing = true;
            _paused = false;
        }

        public void Stop() => _playing = _paused = false;

        public void Pause()
        {
            _paused = _playing;
            _playing = false;
        }

        public void UnPause()
        {
            if (!_paused || !isActiveAndEnabled) return;
            _playing = true;
            _paused = false;
        }

        // Unity stops a source when it is disabled.
        private void OnDisable() => Stop();

        /// <summary>A one-shot neither changes clip nor isPlaying.</summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }
    }
}
