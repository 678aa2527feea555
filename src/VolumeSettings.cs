/*
 * Converts slider values to mixer decibels with 20 × log10(value).
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class VolumeSettings : MonoBehaviour
{
    [SerializeField] private AudioMixer Mixer;

    public void OnChangeMasterSlider(float Value)
    {
        // A value of 1 gives 0 dB, and a value of 0.1 gives -20 dB.
        Mixer.SetFloat("Master", Mathf.Log10(Value) * 20);
    }

    public void OnChangeMusicSlider(float Value)
    {
        Mixer.SetFloat("Music", Mathf.Log10(Value) * 20);
    }

    public void OnChangeEffectsSlider(float Value)
    {
        Mixer.SetFloat("Effects", Mathf.Log10(Value) * 20);
    }
}
