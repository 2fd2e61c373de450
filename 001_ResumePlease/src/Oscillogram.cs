/*
 * Holds the waveform frequency, which callers replace through SetFrequency.
 */
using UnityEngine;

/// <summary>
/// 示波器波形，频率跟随心率
/// </summary>
public class Oscillogram : MonoBehaviour
{
    [SerializeField] private int frequency;

    public void SetFrequency(int frequency)
    {
        this.frequency = frequency;
    }
}
