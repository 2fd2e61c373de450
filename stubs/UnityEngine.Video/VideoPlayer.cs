// Stand-in for UnityEngine.Video: VideoPlayer and VideoClip. Nothing is decoded or shown. Prepare
// completes at once. A playing video's time runs with the frame loop's unscaled time; on reaching the
// clip's length (0 for no clip or a placeholder clip, so on the first frame after Play) it raises
// loopPointReached, then stops, or starts over when looping (a looping video of length 0 never
// reaches a loop point). With playOnAwake it starts on the first frame after it is enabled.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; internal set; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        [SerializeField] private VideoClip m_VideoClip;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private bool m_Looping;

        private bool _ticking;
        private double _time;

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;

        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool isLooping { get => m_Looping; set => m_Looping = value; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }

        public void Prepare()
        {
            if (isPrepared) return;
            isPrepared = true;
            prepareCompleted?.Invoke(this);
        }

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            Prepare();
            isPlaying = true;
            Tick(true);
        }

        public void Pause()
        {
            isPlaying = false;
            Tick(false);
        }

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
            _time = 0;
            Tick(false);
        }

        private void OnEnable()
        {
            if (playOnAwake) Tick(true);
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
            if (destroyed) { Tick(false); return; }
            if (!isPlaying)
            {
                // playOnAwake: the first frame after enabling starts playback
                if (playOnAwake && isActiveAndEnabled) Play();
                else Tick(false);
                return;
            }
            double length = m_VideoClip != null ? m_VideoClip.length : 0;
            _time += Time.unscaledDeltaTime;
            if (_time < length || isLooping && length <= 0) return;
            if (isLooping) _time -= length;
            else
            {
                isPlaying = false;
                _time = 0;
                Tick(false);
            }
            loopPointReached?.Invoke(this);
        }
    }
}
