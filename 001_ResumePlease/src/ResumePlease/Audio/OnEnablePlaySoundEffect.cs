/*
 * Plays the configured sound effect each time this object is enabled.
 */
using UnityEngine;
using GardeRen4unity;

namespace ResumePlease.Audio
{
    public class OnEnablePlaySoundEffect : MonoBehaviour
    {
        [SerializeField] private AudioTagEnum _audioTag;

        private void OnEnable()
        {
            GameAudioManager.Instance.PlaySoundEffect(_audioTag);
        }
    }
}
