/*
 * Binds the music and sound effect sliders to GameAudioManager's volume values.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace ResumePlease
{
    public class SettingMenu_WLS : MonoBehaviour
    {
        [System.NonSerialized]
        [Header("Audio")] 
        public AudioMixer audioMixer;

        public Slider musicSlider;
        public Slider sfxSlider;

        /// <summary>
        /// The sliders are set before the listeners are added, so setting their values here does
        /// not call back into SetMusicVolume or SetSFXVolume.
        /// </summary>
        void Start()
        {
            // Init slider values from GameAudioManager
            musicSlider.value = GameAudioManager.Instance.musicValue;
            sfxSlider.value = GameAudioManager.Instance.sfxValue;

            // Add listeners at runtime
            musicSlider.onValueChanged.AddListener(v => GameAudioManager.Instance.SetMusicVolume(v));
            sfxSlider.onValueChanged.AddListener(v => GameAudioManager.Instance.SetSFXVolume(v));
        }


    }
}
