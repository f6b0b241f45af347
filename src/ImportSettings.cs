/*
 * On scene start, pushes the four volume values that GameSettings stored in PlayerPrefs into the
 * mixer, and a key never saved gives 0.
 */
using UnityEngine;
using UnityEngine.Audio;

public class ImportSettings : MonoBehaviour
{
    public AudioMixer mixer;

    private void Start()
    {
        mixer.SetFloat("MasterVol", (PlayerPrefs.GetFloat("masterVolume")));
        mixer.SetFloat("EffectsVol", (PlayerPrefs.GetFloat("effectsVolume")));
        mixer.SetFloat("BackgroundVol", (PlayerPrefs.GetFloat("backgroundVolume")));
        mixer.SetFloat("MusicVol", (PlayerPrefs.GetFloat("musicVolume")));
    }
}
