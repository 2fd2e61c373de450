/*
 * Holds a single public AudioMixer field; the component has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MixerReference : MonoBehaviour
{
    public AudioMixer mixer; // AudioMixer 참조
}
