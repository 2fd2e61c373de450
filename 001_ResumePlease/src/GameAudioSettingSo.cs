/*
 * Holds the audio tuning values and the tag-to-clip tables that GameAudioManager reads. The
 * manager loads this asset from Resources under the name GameAudioSetting, which matches the
 * default file name here.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "GameAudioSetting", menuName = "GardeRen/GameAudioSettingSo")]
public class GameAudioSettingSo : SerializedScriptableObject
{
    public float fadeOutDuration = 1f;
    public float fadeInDuration = 1f;
    /// <summary>
    /// Global throttle in seconds. It applies to clip-based playback and to CustomAudioSetting
    /// entries that leave customMinInterval off.
    /// </summary>
    public float min_interval = 0.5f;

    public List<BGMSetting> bgmSettings = new List<BGMSetting>();

    public List<WeatherSFXSetting> weatherSFXSettings = new List<WeatherSFXSetting>();
    /// <summary>
    /// SerializeReference keeps ButtonAudioSetting and CustomAudioSetting entries as their own
    /// subclasses, which the manager's type checks rely on.
    /// </summary>
    [SerializeReference]
    public List<AudioSetting> audioSettings = new List<AudioSetting>();
}

[System.Serializable]
public class WeatherSFXSetting
{
    public WeatherSFXEnum tag;
    public AudioClip clip;
}

[System.Serializable]
public class BGMSetting
{
    public BGMTagEnum tag;
    public AudioClip clip;
}

[System.Serializable]
public abstract class AudioSetting
{
    public AudioTagEnum tag;
}

[System.Serializable]
public class ButtonAudioSetting: AudioSetting
{
    public GameSoundEffectAudioClip buttonClick;
    public GameSoundEffectAudioClip buttonHover;
    public GameSoundEffectAudioClip buttonDisable;
    
}

[System.Serializable]
public class CustomAudioSetting : AudioSetting
{
    public GameSoundEffectAudioClip clip;
    public bool customMinInterval = false;
    public float minInterval = 0.5f;
}

[System.Serializable]
public class GameSoundEffectAudioClip
{
    public AudioClip clip;

    /// <summary>
    /// Routes through the manager so the per-clip throttle applies.
    /// </summary>
    public void Play()
    {
        GameAudioManager.Instance.PlaySoundEffect(clip);
    }
}
