/*
 * Plays all game audio. At startup it loads a settings asset and a mixer from Resources and
 * applies the saved music and SFX volumes. Short effects go to sfxSource as throttled one-shots,
 * and one looping effect at a time runs on longSfxSource. BGM and weather tracks are swapped by
 * coroutines that fade volume out and in. Each source has at most one tracked coroutine, and every
 * new request on a source stops the previous one first.
 */
using System.Collections;
using System.Collections.Generic;
using ResumePlease.Audio;
using UnityEngine;
using UnityEngine.Audio;
using GardeRen4unity;

public class GameAudioManager : SingletonGlobalBehaviour<GameAudioManager>
{
        private Dictionary<AudioClip, float> _lastPlayTimeByClip = new Dictionary<AudioClip, float>();
        /// <summary>
        /// sfxSource carries overlapping one-shots and longSfxSource carries the single looping
        /// effect. bgmSource and weatherSFXSource are switched by the fade coroutines below.
        /// </summary>
        public AudioSource sfxSource;
    public AudioSource longSfxSource;
    public AudioSource bgmSource;
    public AudioSource weatherSFXSource;

    /// <summary>
    /// DoAwake overwrites this with the mixer loaded from Resources, so any Inspector assignment is
    /// replaced.
    /// </summary>
    [SerializeField] private AudioMixer audioMixer;
    // GameAudioSettingSO
    private GameAudioSettingSo _settingSo;
    /// <summary>
    /// The settings asset loads first because the properties below read straight from _settingSo,
    /// and InitAudio needs the mixer from the next line. The preloader is added to this object and
    /// given the same asset.
    /// </summary>
    protected override void DoAwake()
    {
        base.DoAwake();
        _settingSo = Resources.Load<GameAudioSettingSo>("GameAudioSetting");
        audioMixer = Resources.Load<AudioMixer>("AudioAssets/Main");
        InitAudio();
        
        _audioPreloader = gameObject.AddComponent<AudioPreloader>();
        _audioPreloader.StartLoad(_settingSo);
    }

    #region audio setting

    private List<AudioSetting> _audioSettings => _settingSo.audioSettings;

    private float _fadeOutDuration => _settingSo.fadeOutDuration;
    private float _fadeInDuration => _settingSo.fadeInDuration;
    private float min_interval => _settingSo.min_interval;

    /// <summary>
    /// The first two must name parameters exposed on the mixer. The last two are PlayerPrefs keys
    /// that hold the raw 0 to 1 slider values.
    /// </summary>
    private const string MusicVolumeParam = "MusicVolume";
    private const string SFXVolumeParam = "SFXVo";
    private const string MusicPref = "MusicVolumePref";
    private const string SFXPref = "SFXVoPref";

    private void InitAudio()
    {
        SetMusicVolume(musicValue);
        SetSFXVolume(sfxValue);
    }

    public float musicValue => PlayerPrefs.GetFloat(MusicPref, 1f);
    public float sfxValue => PlayerPrefs.GetFloat(SFXPref, 1f);

    /// <summary>
    /// Converts a linear slider value to decibels: 1 gives 0 dB and 0.5 gives about -6 dB. 0 is
    /// clamped to 0.0001, giving -80 dB instead of negative infinity. PlayerPrefs keeps the
    /// unclamped input.
    /// </summary>
    public void SetMusicVolume(float value)
    {
        float dB = Mathf.Log10(Mathf.Clamp(value, 0.0001f, 1f)) * 20f;
        audioMixer.SetFloat(MusicVolumeParam, dB);
        PlayerPrefs.SetFloat(MusicPref, value);
    }

    /// <summary>
    /// Same conversion, but the upper clamp is 0.9, so any value from 0.9 to 1 maps to about -0.92
    /// dB. The stored pref is still the raw value.
    /// </summary>
    public void SetSFXVolume(float value)
    {
        float dB = Mathf.Log10(Mathf.Clamp(value, 0.0001f, 0.9f)) * 20f;
        audioMixer.SetFloat(SFXVolumeParam, dB);
        PlayerPrefs.SetFloat(SFXPref, value);
    }

    #endregion

    #region 昼夜环境音效ReadyForUse

    /// <summary>
    /// List.Find returns the first matching entry, so with duplicate tags the earlier one wins. A
    /// missing tag logs a warning and returns null.
    /// </summary>
    public AudioSetting GetAudioSetting(AudioTagEnum tag)
    {
        var audioSetting = _audioSettings.Find(item => item.tag == tag);
        if (audioSetting == null)
        {
            Debug.LogWarning("未找到对应的音效tag：" + tag);
        }

        return audioSetting;
    }

    /// <summary>
    /// Also requires the entry to be of subclass T. A missing tag and a wrong subclass both log a
    /// warning and return null.
    /// </summary>
    public T GetAudioSetting<T>(AudioTagEnum tag) where T : AudioSetting
    {
        var audioSetting = _audioSettings.Find(item => item.tag == tag);
        if (audioSetting == null)
        {
            Debug.LogWarning("未找到对应的音效tag：" + tag);
            return null;
        }

        if (audioSetting is not T typedSetting)
        {
            Debug.LogWarning("类型不匹配：" + tag);
            return null;
        }

        return typedSetting;
    }

    /// <summary>
    /// With min_interval 0.5, a clip played at 10.0 is ignored at 10.3 and plays again at 10.6.
    /// Only accepted plays update the timestamp, so rapid calls cannot extend the block.
    /// </summary>
    public void PlaySoundEffect(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }

        if (_lastPlayTimeByClip.TryGetValue(clip, out var lastPlayTime) && Time.time - lastPlayTime < min_interval)
        {
            return;
        }

        _lastPlayTimeByClip[clip] = Time.time;
        sfxSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Only one looping effect may run: calling this while longSfxSource is playing throws, so
    /// StopLongSoundEffect must come first. The tag must resolve to a CustomAudioSetting.
    /// </summary>
    public void PlayLongSoundEffect(AudioTagEnum tagEnum)
    {
        if (longSfxSource.isPlaying)
        {
            throw new System.Exception("已经有一个持续的音效在播放了，不能同时播放多个持续的音效");
        }

        var gameSoundEffectSetting = GetAudioSetting<CustomAudioSetting>(tagEnum);
        longSfxSource.clip = gameSoundEffectSetting.clip.clip;
        longSfxSource.loop = true;
        longSfxSource.Play();
    }

    public void StopLongSoundEffect()
    {
        longSfxSource.Stop();
        longSfxSource.clip = null;
    }

    /// <summary>
    /// Kept apart from the per-clip table, so the two PlaySoundEffect overloads throttle
    /// independently even when they play the same clip.
    /// </summary>
    private Dictionary<AudioTagEnum, float> _lastPlayTimeByTag = new Dictionary<AudioTagEnum, float>();

    /// <summary>
    /// Dispatches on the setting's runtime type. A CustomAudioSetting is throttled by its own
    /// minInterval when customMinInterval is set, otherwise by min_interval; the first play of a
    /// tag is never blocked. A ButtonAudioSetting plays its click clip with no throttle check.
    /// Anything else, including null for an unknown tag, throws after the lookup's warning.
    /// </summary>
    public void PlaySoundEffect(AudioTagEnum tagEnum)
    {
        var setting = GetAudioSetting(tagEnum);
        AudioClip clip = null;
        if (setting is CustomAudioSetting gameSoundEffectSetting)
        {
            if (_lastPlayTimeByTag.TryGetValue(tagEnum, out var lastPlayTime))
            {
                if (gameSoundEffectSetting.customMinInterval)
                {
                    if (Time.time - lastPlayTime < gameSoundEffectSetting.minInterval)
                    {
                        return;
                    }
                }
                else if (Time.time - lastPlayTime < min_interval)
                {
                    return;
                }
            }

            clip = gameSoundEffectSetting.clip.clip;
            _lastPlayTimeByTag[tagEnum] = Time.time;
        }
        else if (setting is ButtonAudioSetting buttonSetting)
        {
            clip = buttonSetting.buttonClick.clip;
        }
        else
        {
            throw new System.Exception("AudioSetting 类型不匹配");
        }

        _lastPlayTimeByTag[tagEnum] = Time.time;
        sfxSource.PlayOneShot(clip);
    }

    public AudioClip GetAudioClip(AudioTagEnum tagEnum)
    {
        var gameSoundEffectSetting = GetAudioSetting<CustomAudioSetting>(tagEnum);
        return gameSoundEffectSetting.clip.clip;
    }

    public void SwitchWeatherSFX(WeatherSFXEnum tagEnum, bool withFade = true)
    {
        // None fades the weather loop out. A tag missing from weatherSFXSettings logs a warning
        // and leaves the current weather sound unchanged.
        if (tagEnum == WeatherSFXEnum.None)
        {
            SwitchAudio(weatherSFXSource, null, withFade);
            return;
        }
        else
        {
            var weatherSFXSetting = _settingSo.weatherSFXSettings.Find(item => item.tag == tagEnum);
            if (weatherSFXSetting == null)
            {
                Debug.LogWarning("未找到对应的天气音效tag：" + tagEnum);
                return;
            }

            SwitchAudio(weatherSFXSource, weatherSFXSetting.clip, withFade);
        }
    }

    public void StopWeatherSFX(bool withFade = true)
    {
        SwitchAudio(weatherSFXSource, null, withFade);
    }
    #endregion

    #region BGM

    /// <summary>
    /// 暂停当前的BGM
    /// </summary>
    public void PauseBgm(bool withFade = true)
    {
        if (bgmSource == null)
        {
            return;
        }

        // Stopping any running switch or resume first keeps two coroutines from driving the volume
        // at once. The map then holds the pause coroutine so the next request can stop it.
        StopManagedAudioCoroutine(bgmSource);
        _switchCoroutineMap[bgmSource] = StartCoroutine(PauseBgmWithFade(bgmSource, withFade));
    }

    /// <summary>
    /// 恢复之前暂停的BGM
    /// </summary>
    public void ResumeBgm(bool withFade = true)
    {
        if (bgmSource == null)
        {
            return;
        }

        StopManagedAudioCoroutine(bgmSource);
        _switchCoroutineMap[bgmSource] = StartCoroutine(ResumeBgmWithFade(bgmSource, withFade));
    }

    /// <summary>
    /// 切换到指定BGM
    /// </summary>
    public void SwitchBgm(BGMTagEnum tagEnum, bool withFade = true)
    {
        // 如果切换到 None，直接停止 BGM（带淡出）
        if (tagEnum == BGMTagEnum.None)
        {
            SwitchAudio(bgmSource, null, withFade);
            Debug.Log("切换BGM到None");
            return;
        }

        // This runs before the tag lookup, so a paused track is unpaused even when the tag is
        // unknown. When the tag is found, SwitchAudio stops this resume coroutine and takes over.
        ResumeBgm();
        // 否则正常切换到对应BGM
        var bgmSetting = _settingSo.bgmSettings.Find(item => item.tag == tagEnum);
        if (bgmSetting == null)
        {
            Debug.LogWarning("未找到对应的BGM tag：" + tagEnum);
            return;
        }
        Debug.Log("切换BGM到：" + tagEnum);
        SwitchAudio(bgmSource, bgmSetting.clip, withFade);
    }
    #endregion

    /// <summary>
    /// Each coroutine clears its own entry when it ends, so a null entry means the source is idle.
    /// </summary>
    private readonly Dictionary<AudioSource, Coroutine> _switchCoroutineMap =
        new Dictionary<AudioSource, Coroutine>();

    private AudioPreloader _audioPreloader;

    private void SwitchAudio(AudioSource source, AudioClip targetClip, bool withFade = true)
    {
        if (source == null)
        {
            return;
        }

        // The old coroutine stops first so its fade cannot keep writing volume after the new one
        // starts.
        StopManagedAudioCoroutine(source);

        var switchCoroutine = StartCoroutine(SwitchAudioWithFade(source, targetClip, withFade));
        _switchCoroutineMap[source] = switchCoroutine;
    }

    private void StopManagedAudioCoroutine(AudioSource source)
    {
        if (source == null)
        {
            return;
        }

        if (_switchCoroutineMap.TryGetValue(source, out var coroutine) && coroutine != null)
        {
            StopCoroutine(coroutine);
            _switchCoroutineMap[source] = null;
        }
    }

    /// <summary>
    /// 播放音效（带淡入淡出）
    /// </summary>
    private IEnumerator SwitchAudioWithFade(AudioSource source, AudioClip targetClip, bool withFade)
    {
        if (source == null)
        {
            yield break;
        }

        // 切换到无音频：淡出后停止
        if (targetClip == null)
        {
            if (withFade && source.isPlaying)
            {
                yield return FadeOut(source, _fadeOutDuration);
            }

            source.Stop();
            source.clip = null;
            // Volume returns to 1 after a fade-out left it at 0, so a later direct play is
            // audible.
            source.volume = 1f;
            _switchCoroutineMap[source] = null;
            yield break;
        }

        // 相同clip且正在播放时，不需要重复播放
        if (source.clip == targetClip && source.isPlaying)
        {
            _switchCoroutineMap[source] = null;
            yield break;
        }

        // 无淡入淡出：直接切换
        if (!withFade)
        {
            source.Stop();
            source.clip = targetClip;
            source.volume = 1f;
            source.Play();
            _switchCoroutineMap[source] = null;
            yield break;
        }

        // 淡出当前音效（如果正在播放）
        if (source.isPlaying)
        {
            yield return FadeOut(source, _fadeOutDuration);
        }

        // 设置新clip并淡入
        source.clip = targetClip;
        // The new clip starts silent and ramps from 0 to 1 over fadeInDuration.
        source.volume = 0f;
        source.Play();
        yield return FadeIn(source, _fadeInDuration);
        _switchCoroutineMap[source] = null;
    }

    #region 暂停与恢复BGM

    /// <summary>
    /// 暂停BGM（带/不带淡出）
    /// </summary>
    private IEnumerator PauseBgmWithFade(AudioSource source, bool withFade)
    {
        if (source == null)
        {
            yield break;
        }

        // 当前未播放，直接结束
        if (!source.isPlaying)
        {
            _switchCoroutineMap[source] = null;
            yield break;
        }

        // 无淡入淡出：直接暂停
        if (!withFade)
        {
            source.Pause();
            _switchCoroutineMap[source] = null;
            yield break;
        }

        // 淡出后暂停
        yield return FadeOut(source, _fadeOutDuration);
        source.Pause();
        // 恢复音量以便下次播放时正常使用
        source.volume = 1f;
        _switchCoroutineMap[source] = null;
    }

    /// <summary>
    /// 恢复BGM（带/不带淡入）
    /// </summary>
    private IEnumerator ResumeBgmWithFade(AudioSource source, bool withFade)
    {
        if (source == null || source.clip == null)
        {
            if (source != null)
            {
                _switchCoroutineMap[source] = null;
            }

            yield break;
        }

        // 已经在播放则不处理，只在必要时淡入
        if (source.isPlaying)
        {
            if (withFade && source.volume < 1f)
            {
                yield return FadeIn(source, _fadeInDuration);
            }

            _switchCoroutineMap[source] = null;
            yield break;
        }

        // 从暂停位置恢复播放
        source.UnPause();

        // 无淡入：直接拉高音量
        if (!withFade)
        {
            source.volume = 1f;
            _switchCoroutineMap[source] = null;
            yield break;
        }

        // 淡入恢复
        source.volume = 0f;
        yield return FadeIn(source, _fadeInDuration);
        _switchCoroutineMap[source] = null;
    }

    #endregion

    // 淡出方法
    private IEnumerator FadeOut(AudioSource audioSource, float duration)
    {
        // Ramps linearly from the current volume to 0 over scaled time; a duration of 1 at about
        // 60 fps takes about 60 steps. Lerp clamps t, the last line pins 0 exactly, and a duration
        // of 0 or less skips the loop.
        var startVolume = audioSource.volume;
        var timer = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            var t = timer / duration;
            audioSource.volume = Mathf.Lerp(startVolume, 0, t);
            yield return null;
        }

        audioSource.volume = 0;
    }

    // 淡入方法
    private IEnumerator FadeIn(AudioSource audioSource, float duration)
    {
        // Always ramps from 0, not from the current volume, and ends exactly at 1.
        var targetVolume = 1f;
        var timer = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            var t = timer / duration;
            audioSource.volume = Mathf.Lerp(0, targetVolume, t);
            yield return null;
        }

        audioSource.volume = targetVolume;
    }
}
