/*
 * Loads audio data for every clip named in a GameAudioSettingSo ahead of use. It starts at most
 * two loads per frame, then polls each frame until no clip is still loading. It records the loaded
 * clips and sets IsAudioPreloadFinished at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ResumePlease.Audio
{
    public class AudioPreloader : MonoBehaviour
    {
        #region Fields

        private readonly HashSet<AudioClip> _preloadedAudioClips = new();
        private Coroutine _preloadAudioCoroutine;

        private GameAudioSettingSo _settingSo;
        /// <summary>
        /// Number of clips handled before yielding a frame, which spreads the start of loading over
        /// several frames.
        /// </summary>
        private const int preloadStartCountPerFrame = 2;

        #endregion

        #region Property

        public bool IsAudioPreloadFinished { get; private set; }

        #endregion

        #region Public

        public void StartLoad(GameAudioSettingSo setting)
        {
            // Once preloading has finished, later calls do nothing.
            if (IsAudioPreloadFinished) return;
            _settingSo = setting;
            _preloadAudioCoroutine = StartCoroutine(PreloadAudioDataCoroutine());
        }

        #endregion

        #region Init

        private IEnumerator PreloadAudioDataCoroutine()
        {
            IsAudioPreloadFinished = false;
            _preloadedAudioClips.Clear();

            var clips = CollectAudioClipsForPreload();
            var startedThisFrame = 0;
            foreach (var clip in clips)
            {
                if (clip == null) continue;

                // Clips that are already loaded are recorded and do not use up the per-frame
                // budget.
                if (clip.loadState == AudioDataLoadState.Loaded)
                {
                    _preloadedAudioClips.Add(clip);
                    continue;
                }

                // Only unloaded clips get a load request. Clips already loading, and those whose
                // request returns false, still count toward the budget. For example, five unloaded
                // clips yield after the second and fourth, and the fifth starts on the third
                // frame.
                if (clip.loadState == AudioDataLoadState.Unloaded && !clip.LoadAudioData())
                    Debug.LogWarning("音频预加载启动失败：" + clip.name);

                startedThisFrame++;
                if (startedThisFrame >= preloadStartCountPerFrame)
                {
                    startedThisFrame = 0;
                    yield return null;
                }
            }

            // Each pass rechecks every clip. The loop ends when no clip is Loading, and adding a
            // clip again to the HashSet does nothing.
            bool stillLoading;
            do
            {
                stillLoading = false;
                foreach (var clip in clips)
                {
                    if (clip == null) continue;

                    if (clip.loadState == AudioDataLoadState.Loading)
                    {
                        stillLoading = true;
                    }
                    else if (clip.loadState == AudioDataLoadState.Loaded)
                    {
                        _preloadedAudioClips.Add(clip);
                    }
                    else if (clip.loadState == AudioDataLoadState.Failed)
                    {
                        Debug.LogError("音频预加载失败：" + clip.name);
                    }
                }

                if (stillLoading) yield return null;
            } while (stillLoading);

            IsAudioPreloadFinished = true;
            _preloadAudioCoroutine = null;
            // Logs loaded clips against total unique clips; failed clips make the first number
            // smaller.
            Debug.Log($"音频预加载完成：{_preloadedAudioClips.Count}/{clips.Count}");
        }

        /// <summary>
        /// The HashSet drops duplicates while the list keeps the order clips were first seen.
        /// Setting types other than custom and button are ignored.
        /// </summary>
        private List<AudioClip> CollectAudioClipsForPreload()
        {
            var clips = new List<AudioClip>();
            var uniqueClips = new HashSet<AudioClip>();

            void AddClip(AudioClip clip)
            {
                if (clip == null) return;
                if (uniqueClips.Add(clip)) clips.Add(clip);
            }

            foreach (var item in _settingSo.audioSettings)
            {
                if (item is CustomAudioSetting customAudioSetting)
                {
                    if (customAudioSetting.clip != null) AddClip(customAudioSetting.clip.clip);
                }
                else if (item is ButtonAudioSetting buttonAudioSetting)
                {
                    AddClip(buttonAudioSetting.buttonClick.clip);
                    AddClip(buttonAudioSetting.buttonHover.clip);
                    AddClip(buttonAudioSetting.buttonDisable.clip);
                }
            }

            return clips;
        }

        #endregion
    }
}
