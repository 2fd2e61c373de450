/*
 * A singleton component that plays background music and sound effects from clips loaded by name
 * out of the Resources folders Music and Sfx, using two serialized AudioSources. When it
 * initializes, it starts the MainTheme track at half volume.
 */
using UnityEngine;
namespace  Basic
{
    public class AudioManager:SingletonMono<AudioManager>
    {
        [SerializeField] private AudioSource musicSource;
        [SerializeField] private AudioSource vfxSource;
        protected override void InitAwake()
        {
            Instance.PlayMusic("MainTheme", 0.5f);
        }

        public void PlayMusic(string musicName, float volume)
        {
            // Resources.Load returns null for a name with no matching clip, and playing a null
            // clip gives silence rather than an error.
            musicSource.clip = Resources.Load<AudioClip>("Music/"+ musicName);
            
            musicSource.volume = volume;
            musicSource.Play();
        }
        public void StopMusic()
        {
            musicSource.Stop();
        }
        public void PlaySfx(string sfxName, float volume)
        {
            vfxSource.clip = Resources.Load<AudioClip>("Sfx/"+ sfxName);
            // PlayOneShot lets several effects overlap on the one source, and the volume applies
            // only to this shot.
            vfxSource.PlayOneShot(vfxSource.clip, volume);
        }

        public void OnSceneLoadChangeMusic()
        {
            
        }
    }
}
