/*
 * Checks every frame and plays the sound on any left click, wherever it lands, not just on this
 * object.
 */
using UnityEngine;
using GardeRen4unity;
namespace ResumePlease.Audio
{
    public class PointClickPlaySoundEffect : MonoBehaviour
    {
        [SerializeField] private AudioTagEnum _audioTag;
        private void Update()
        {
            if (InputCompat.LeftClickDown())
                GameAudioManager.Instance.PlaySoundEffect(_audioTag);
        } 
        
    }
}
